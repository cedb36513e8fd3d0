/*
 * Holds scanner options as an XML-serializable object whose properties map to attributes, with
 * DefaultValue marking the values XmlSerializer leaves out of the output. Changing Resolution also
 * pushes the new value into the static ImageObject.DefaultPdfDpi, so it doubles as a process-wide
 * setting.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using CoreEngine;
using ImageStation.Enums;
namespace ImageStation
{
    public class ScanOptions
    {
        /// <summary>
        /// Backing field for Resolution, kept so the setter can compare the old and new values.
        /// </summary>
        private int _resolution;

        public ScanOptions()
        {
            ShowUI = false;
            SupportWrapperInWIA = false;
            SupportLogger = false;
            SupportScanRepeater = false;
            
            ShowIndicator = false;
            DefaultScanner = null;
            // _resolution is already 0 here, so this assignment does not reach
            // ImageObject.DefaultPdfDpi; constructing an instance leaves that static unchanged.
            Resolution = 0;
            Brightness = 0;
            DirectionDpi = DirectionDpiSettings.Auto;
        }

        [XmlAttribute(AttributeName = "DefaultScanner")]
        [DefaultValue(null)]
        public string DefaultScanner { get; set; }

        [XmlAttribute(AttributeName = "ShowIndicator")]
        [DefaultValue(false)]
        public bool ShowIndicator { get; set; }

        [DefaultValue(false)]
        [XmlAttribute(AttributeName = "ShowUI")]
        public bool ShowUI { get; set; }

        [DefaultValue(false)]
        [XmlAttribute(AttributeName = "SupportLogger")]
        public bool SupportLogger { get; set; }

        [DefaultValue(false)]
        [XmlAttribute(AttributeName = "SupportScanRepeater")]
        public bool SupportScanRepeater { get; set; }

        [XmlAttribute(AttributeName = "SupportWrapperInWIA")]
        [DefaultValue(false)]
        public bool SupportWrapperInWIA { get; set; }

        [XmlAttribute(AttributeName = "UseDocumentFeeder")]
        [DefaultValue(false)]
        public bool UseDocumentFeeder { get; set; }

        [DefaultValue(false)]
        [XmlAttribute(AttributeName = "EnableIsIs")]
        public bool EnableIsIs { get; set; }


        [DefaultValue(false)]
        [XmlAttribute(AttributeName = "UseScannerSettings")]
        public bool UseScannerSettings { get; set; }

        [XmlAttribute(AttributeName = "Resolution")]
        [DefaultValue(0)]
        public int Resolution
        {
            get { return _resolution; }
            set
            {
                // Only a real change updates the static. For example, setting 300 twice writes
                // DefaultPdfDpi once, and it holds the most recent distinct value set on any
                // instance.
                if (value != _resolution)
                {
                    _resolution = value;
                    ImageObject.DefaultPdfDpi = _resolution;
                }
            }
        }

        /// <summary>
        /// The constructor does not assign Color, so a new instance holds the enum's zero value
        /// until it is set.
        /// </summary>
        [XmlAttribute(AttributeName = "Color")]
        [DefaultValue(ScanColorSettings.Color)]
        public ScanColorSettings Color { get; set; }

        [DefaultValue(0)]
        [XmlAttribute(AttributeName = "Brightness")]
        public short Brightness { get; set; }

        [XmlAttribute(AttributeName = "DirectionDpi")]
        [DefaultValue(DirectionDpiSettings.Auto)]
        public DirectionDpiSettings DirectionDpi { get; set; }
    }
}

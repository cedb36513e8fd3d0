/*
 * Serializable root object that groups general UI state with the nested scan and processing
 * options. Only IgnoreVersion is written as an XML attribute; the other public properties become
 * elements.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using ImageProcessing;

namespace ImageStation
{
    [XmlRoot]
    public class Settings
    {
        [XmlAttribute(AttributeName = "IgnoreVersion")]
        [DefaultValue(null)]
        public string IgnoreVersion { get; set; }

        public string LanguageCode { get; set; }

        public string FolderDialogLastSelectedPath { get; set; }
                
        public Settings() { }

        public ScanOptions ScanSettings { get; set; }

        public ProcessingSettings ProcessingSettings { get; set; }

        public Size TrumbnailSize { get; set; }

        public int SplitterDistance { get; set; }
    }
}

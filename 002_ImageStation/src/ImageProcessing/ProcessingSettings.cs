namespace ImageProcessing
{
    /// <summary>
    /// Image processing options carried inside Settings: contrast factor C, gamma factor Hamma,
    /// the white range and the colour filter ranges.
    /// </summary>
    public class ProcessingSettings
    {
        public double C { get; set; }

        public double Hamma { get; set; }

        public int ColorWhiteMin { get; set; }

        public int ColorWhiteMax { get; set; }

        public int ColorFilterRedMin { get; set; }

        public int ColorFilterRedMax { get; set; }

        public int ColorFilterGreenMin { get; set; }

        public int ColorFilterGreenMax { get; set; }

        public int ColorFilterBlueMin { get; set; }

        public int ColorFilterBlueMax { get; set; }
    }
}

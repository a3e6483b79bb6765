namespace Utils.MessagesManager
{
    /// <summary>
    /// What an image message shows: a text, the image file and the scale to draw it at.
    /// </summary>
    public class ImageMessageParameters
    {
        public ImageMessageParameters(string message, string imagePath, double scale)
        {
            Message = message;
            ImagePath = imagePath;
            Scale = scale;
        }

        public string Message { get; }
        public string ImagePath { get; }
        public double Scale { get; }
    }
}

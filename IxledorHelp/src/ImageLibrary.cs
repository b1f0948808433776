using System.Drawing;

/// <summary>
/// The wizard's images; blank placeholders, one new bitmap per call.
/// </summary>
internal static class ImageLibrary {
    public static Image GetBackground() { return new Bitmap(1, 1); }
    public static Image GetBullet() { return new Bitmap(16, 16); }
    public static Image GetLogo() { return new Bitmap(1, 1); }
    public static Image GetDoneIcon() { return new Bitmap(16, 16); }
    public static Image GetErrorIcon() { return new Bitmap(16, 16); }
}

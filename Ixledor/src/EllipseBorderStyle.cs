/*
 * Draws a tab background as an ellipse that fills the given size, and declares which tab
 * orientations it accepts.
 */
using System.Drawing;

using System.Windows.Forms;

using GrayIris.Utilities.UI.Controls;

/// <summary>
/// Displays tabs with rounded edges
/// </summary>
public sealed class EllipseBorderStyle : RendererBase
{

    public EllipseBorderStyle ( )
    {
    }

    public override void PaintFrame ( Color backgroundColor,
                                      Color loweredBackgroundColor,
                                      Color darkColor,
                                      Color lightColor,
                                      Color borderColor,
                                      bool  loweredBackground,
                                      DockStyle tabOrientation,
                                      Graphics g,
                                      SizeF size )
    {
        // Nothing is drawn unless loweredBackground is set; then the ellipse is filled with
        // backgroundColor and outlined with borderColor.
        if ( loweredBackground )
        {
            Brush backgroundBrush = new SolidBrush( backgroundColor ) ;
            g.FillEllipse( backgroundBrush , 0 , 0 , size.Width , size.Height ) ;
            // The brush and pen are created and disposed on every call, with no caching between
            // paints.
            backgroundBrush.Dispose( ) ;
            {
                Pen bp = new Pen(borderColor);
                g.DrawEllipse( bp, 0, 0, size.Width, size.Height );
                bp.Dispose();
            }
        }
    }

    /// <summary>
    /// Reports false, unlike the line border style, which reports true.
    /// </summary>
    public override bool IsVisible()
    {
        return false;
    }

    public override DockStyle[] GetDockStyles()
    {
        return new DockStyle[] {DockStyle.Bottom, DockStyle.Top, DockStyle.Left, DockStyle.Right};
    }

    /// <summary>
    /// Accepts exactly the four sides listed by GetDockStyles, because it rejects only Fill and
    /// None.
    /// </summary>
    public override bool SupportsDock(DockStyle orientation)
    {
        return ( orientation != DockStyle.Fill && orientation != DockStyle.None );
    }

} // END: class EllipseBorderStyle

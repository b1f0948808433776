using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using GrayIris.Utilities.UI.Controls;

/// <summary>
/// Displays tabs with line borders, caching the pens and brushes it uses
/// </summary>
public sealed class LineBorderStyle : RendererBase
{

	/// <summary>
	/// Brushes and pens are cached by Color for the renderer's lifetime. Each distinct colour
	/// passed in adds one entry, and none is removed here.
	/// </summary>
	private Hashtable m_brushes ;
	private Hashtable m_pens ;

	/// <summary>
	/// <see cref="LineBorderStyle"/> constructor
	/// </summary>
	public LineBorderStyle()
	{
		m_brushes = new Hashtable( 2 ) ;
		m_pens = new Hashtable( 3 ) ;
	}

	/// <summary>
	/// Renders tab background: pen for borders, constant color for shading, solid edges
	/// </summary>
	public override void PaintFrame ( Color backgroundColor,
	                                  Color loweredBackgroundColor,
	                                  Color darkColor,
	                                  Color lightColor,
	                                  Color borderColor,
	                                  bool loweredBackground,
	                                  DockStyle tabOrientation,
	                                  Graphics g,
	                                  SizeF size )
	{
		if (!m_brushes.ContainsKey(backgroundColor))
		{
			m_brushes[backgroundColor] = new SolidBrush(backgroundColor);
		}
		if (!m_brushes.ContainsKey(loweredBackgroundColor))
		{
			m_brushes[loweredBackgroundColor] = new SolidBrush(loweredBackgroundColor);
		}
		if (!m_pens.ContainsKey(darkColor))
		{
			m_pens[darkColor] = new Pen(darkColor);
		}
		if (!m_pens.ContainsKey(lightColor))
		{
			m_pens[lightColor] = new Pen(lightColor);
		}
		// backgroundColor is kept in both tables: as a brush for the lowered fill and as a pen for
		// the line on an unlowered tab.
		if (!m_pens.ContainsKey(backgroundColor))
		{
			m_pens[backgroundColor] = new Pen(backgroundColor);
		}
		Brush backgroundBrush = (Brush)m_brushes[backgroundColor];
		Brush loweredBackgroundBrush = (Brush)m_brushes[loweredBackgroundColor];
		Pen darkPen = (Pen)m_pens[darkColor];
		Pen lightPen = (Pen)m_pens[lightColor];
		Pen backPen = (Pen)m_pens[backgroundColor];

		if (loweredBackground)
		{
			// The fill reaches one pixel past size.Height.
			g.FillRectangle(backgroundBrush, 0, 0, size.Width, size.Height + 1);

			// Each orientation draws different edges in dark and light pens. An orientation
			// outside these four gets only the fill.
			switch (tabOrientation)
			{
				default :
					break;
				case DockStyle.Bottom:
					g.DrawLine(darkPen, size.Width, 0, size.Width, size.Height);
					g.DrawLine(lightPen, 0, 0, 0, size.Height);
					g.DrawLine(lightPen, 0, 0, size.Width, 0);
					break;
				case DockStyle.Top:
					g.DrawLine(darkPen, 0, 0, size.Width, 0);
					g.DrawLine(darkPen, 0, 0, 0, size.Height);
					g.DrawLine(lightPen, size.Width, 0, size.Width, size.Height);
					break;
				case DockStyle.Left:
					g.DrawLine(darkPen, 0, 0, size.Width, 0);
					g.DrawLine(lightPen, 0, 0, 0, size.Height);
					g.DrawLine(darkPen, size.Width, 0, size.Width, size.Height);
					break;
				case DockStyle.Right:
					g.DrawLine(lightPen, 0, 0, size.Width, 0);
					g.DrawLine(darkPen, 0, 0, 0, size.Height);
					g.DrawLine(lightPen, size.Width, 0, size.Width, size.Height);
					break;
			} // switch (orientation);
		}
		else
		{
			// An unlowered tab gets a single background-coloured line on its right edge, from 1 to
			// Height-1.
			g.DrawLine(backPen, size.Width, 1, size.Width, size.Height-1);
		}
	}


	public override bool IsVisible()
	{
		// Returns true, unlike EllipseBorderStyle.
		return true;
	}


	/// <summary>
	/// Defines the tabs supported by this renderer: bottom, top, left or right, but not fill or none
	/// </summary>
	public override DockStyle[] GetDockStyles()
	{
		return new DockStyle[] {DockStyle.Bottom, DockStyle.Top, DockStyle.Left, DockStyle.Right};
	}

	/// <summary>
	/// Determines whether or not the renderer supports the given tab orientation
	/// </summary>
	public override bool SupportsDock(DockStyle orientation)
	{
		return (  orientation != DockStyle.Fill
		          && orientation != DockStyle.None );
	}

} // END: class LineBorderStyle

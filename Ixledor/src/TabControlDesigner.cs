/*
 * Gives a GrayIris TabControl design-time behaviour: Initialize binds the designer to the control
 * and listens for removed components, the Verbs offer adding and removing pages, and WndProc turns
 * left clicks on the control's own window into add, remove or tab selection. Pages are created and
 * destroyed through the designer host, and each change of SelectedIndex is reported with
 * RaiseComponentChanging and RaiseComponentChanged so the host can track it. Every intercepted
 * message is still passed on to the base designer.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using System.ComponentModel;
using System.Drawing.Design;
using GrayIris.Utilities.UI.Controls;
using TabControl = GrayIris.Utilities.UI.Controls.TabControl;

public sealed class TabControlDesigner : ControlDesigner
{
    /// <summary>
    /// Win32 message ids for a left-button press and a left-button double-click.
    /// </summary>
    private const int WM_LBUTTONDOWN = 0x0201;
    private const int WM_LBUTTONDBLCLK = 0x0203;

    private DesignerVerbCollection m_verbs;
    private TabControl m_controlPanel;
    
    public TabControlDesigner( )
    {
    }
    
    /// <summary>
    /// A component that is not a TabControl is reported through DisplayError, and base.Initialize
    /// is skipped, which leaves the designer unbound.
    /// </summary>
    public override void Initialize( IComponent component )
    {
        m_controlPanel = component as TabControl;
       
        if ( m_controlPanel == null )
        {
            DisplayError( new ArgumentException( "ControlPanelWasNull", "component" ) );
            return;
        }
        
        base.Initialize( component );
        
        IComponentChangeService componentChangeService = ( IComponentChangeService ) GetService( typeof( IComponentChangeService ) );
        if ( componentChangeService != null )
        {
            componentChangeService.ComponentRemoved += OnComponentRemoved;
        }
    }

    protected override void Dispose( bool disposing )
    {
        // The change service outlives the designer, so the handler is taken off it again.
        if ( disposing )
        {
            IComponentChangeService componentChangeService = ( IComponentChangeService ) GetService( typeof( IComponentChangeService ) );
            if ( componentChangeService != null )
            {
                componentChangeService.ComponentRemoved -= OnComponentRemoved;
            }
        }
        base.Dispose( disposing );
    }
	
    public override DesignerVerbCollection Verbs
    {
        get
        {
            // Verbs are built on first access, and the same collection is returned afterwards.
            if ( m_verbs == null )
            {
                m_verbs = new DesignerVerbCollection( );
                m_verbs.Add( new DesignerVerb( "AddPage", new EventHandler( OnAddPage ) ) );
                m_verbs.Add( new DesignerVerb( "RemovePage", new EventHandler( OnRemovePage ) ) );
            }
            return m_verbs;
        }
    }

    protected override void WndProc( ref System.Windows.Forms.Message m )
    {
        // The finally block passes each message on to the base designer, even if hit testing
        // throws.
        try
        {
            int x ;
            int y ;
            int oldIndex ;
            
            // Messages for other windows, or messages that arrive before the control is created,
            // are not examined.
            if ( m_controlPanel.Created
                &&  m.HWnd == m_controlPanel.Handle )
            {
                switch ( m.Msg )
                {
                case WM_LBUTTONDOWN :
                    // The low word of LParam is x, sign-extended by the shift pair, and the high
                    // word is y; for LParam 0x00320014, x is 20 and y is 50, and a low word of
                    // 0xFFFF gives x of -1.
                    x = m.LParam.ToInt32( ) << 16 >> 16;
                    y = m.LParam.ToInt32( ) >> 16;
                    oldIndex = m_controlPanel.SelectedIndex;
                    // A hit on a non-empty remove button sets SelectedIndex to -10 and skips tab
                    // hit testing.
                    if ( m_controlPanel.RemoveButtonRectangle.IsEmpty == false )
                    {
                        Rectangle removeButtonRectangle = m_controlPanel.RemoveButtonRectangle ;
                        if ( removeButtonRectangle.Contains( x, y ) )
                        {
                            m_controlPanel.SelectedIndex = -10;
                            break;
                        }
                    }
                    // The add button is tested only while the remove button rectangle is empty; a
                    // hit sets SelectedIndex to 10.
                    if ( m_controlPanel.RemoveButtonRectangle.IsEmpty == true )
                    {
                         Rectangle addButtonRectangle = m_controlPanel.AddButtonRectangle ;
                        if ( addButtonRectangle.Contains( x, y ) )
                        {
                            m_controlPanel.SelectedIndex = 10;
                            break;
                        }
                    }
                    // The first tab whose rectangle holds the point is selected. Changing is raised
                    // before and changed after, so the designer host sees the old and new SelectedIndex.
                    for ( int i = 0; i < m_controlPanel.Controls.Count; i ++ )
                    {
                         Rectangle controlRectangle = m_controlPanel.GetControlRectangle( i );
                        if ( controlRectangle.Contains( x, y ) )
                        {
                            RaiseComponentChanging( TypeDescriptor.GetProperties( Control )[ "SelectedIndex" ] );
                            m_controlPanel.SelectedIndex = i;
                            RaiseComponentChanged( TypeDescriptor.GetProperties( Control )[ "SelectedIndex" ],  oldIndex,  i );
                            break;
                        }
                    }
                    break;
                // A double-click tests the remove button, then the add button, and never selects a
                // tab.
                case WM_LBUTTONDBLCLK :
                    x = m.LParam.ToInt32( ) << 16 >> 16;
                    y = m.LParam.ToInt32( ) >> 16;
                     Rectangle removeButtonRectangle1 = m_controlPanel.RemoveButtonRectangle ;
                    if ( removeButtonRectangle1.Contains( x, y ) )
                    {
                        m_controlPanel.SelectedIndex = -10;
                        break;
                    }
                    if ( m_controlPanel.AddButtonRectangle.Contains( x, y ) )
                    {
                        m_controlPanel.SelectedIndex = 10;
                    }
                    break;
                }
            }
        }
        finally
        {
            base.WndProc( ref m );
        }
    }
    
    /// <summary>
    /// Left empty, so the designer's default action does nothing for this control.
    /// </summary>
    public override void DoDefaultAction( )
    {
    }

    /// <summary>
    /// When the removed component is the selected page, the selection is cleared to -1 and a change
    /// is reported with that component as the old value.
    /// </summary>
    private void OnComponentRemoved( object sender, ComponentEventArgs ce )
    {
        if ( ce.Component == m_controlPanel.SelectedPage )
        {
            m_controlPanel.SelectedIndex = -1 ;
            RaiseComponentChanging( TypeDescriptor.GetProperties( Control )[ "SelectedIndex" ] );
            RaiseComponentChanged( TypeDescriptor.GetProperties( Control )[ "SelectedIndex" ],  ce.Component,  null );
        }
    }

    /// <summary>
    /// Does nothing without a designer host. The page is created through the host so that it is
    /// sited and named, then added and selected, and the index change is reported.
    /// </summary>
    private void OnAddPage( object sender,  EventArgs e )
    {
        IDesignerHost host = ( IDesignerHost ) GetService( typeof( IDesignerHost ) );
        if ( host != null )
        {
            int oldIndex = m_controlPanel.SelectedIndex ;
            string name = GetUniqueControlPanelPageName( ) ;
            YaTabPage page = host.CreateComponent( typeof( YaTabPage ),  name ) as YaTabPage ;
            
            
            page.Text = name;
            m_controlPanel.Controls.Add( page );
            m_controlPanel.SelectedPage = page;
            
            RaiseComponentChanging( TypeDescriptor.GetProperties( Control )[ "SelectedIndex" ] );
            RaiseComponentChanged( TypeDescriptor.GetProperties( Control )[ "SelectedIndex" ],  oldIndex,  m_controlPanel.SelectedIndex );
        }
    }

    /// <summary>
    /// Acts only while a page is selected; the page leaves Controls before the host destroys it,
    /// and the change is reported with 0 as the new index.
    /// </summary>
    private void OnRemovePage( object sender,  EventArgs e )
    {
        IDesignerHost host = ( IDesignerHost ) GetService( typeof( IDesignerHost ) );
        if ( host != null )
        {
            int oldIndex = m_controlPanel.SelectedIndex ;
            if ( oldIndex > -1 )
            {
                 YaTabPage controlPanelPage = m_controlPanel.SelectedPage ;

                m_controlPanel.Controls.Remove( controlPanelPage );
                host.DestroyComponent( controlPanelPage );
                
                RaiseComponentChanging( TypeDescriptor.GetProperties( Control )[ "SelectedIndex" ] );
                RaiseComponentChanged( TypeDescriptor.GetProperties( Control )[ "SelectedIndex" ],  oldIndex,  0 );
            }
        }
    }

    /// <summary>
    /// Returns the first free controlPanelPage name, counting from 1; with pages controlPanelPage1
    /// and controlPanelPage3 it yields controlPanelPage2. Only the keys of the table matter, so
    /// duplicate names collapse.
    /// </summary>
    private string GetUniqueControlPanelPageName( )
    {
        int number = 1 ;
        Hashtable hashtable = new Hashtable( m_controlPanel.Controls.Count );
        foreach ( Control current in m_controlPanel.Controls )
        {
            hashtable[ current.Name ] = null ;
        }
        while ( hashtable.ContainsKey( "controlPanelPage" + number ) )
        {
            number++;
        }
        return "controlPanelPage" + number;
    }
}

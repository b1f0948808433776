/*
 * Carries two indices and a mutable handled flag through an event; the flag starts false and only
 * SetHandled changes it, so handlers can mark the event as dealt with.
 */
using System;

public sealed class CellEventArgs : EventArgs
{

    private bool        m_handled;
    private int         m_firstIndex;
    private int         m_secondIndex;

    public CellEventArgs ( int firstIndex, int secondIndex  )
    {
        m_firstIndex = firstIndex;
        m_secondIndex = secondIndex;
    }
    
    public int FirstIndex( )
    {
        return m_firstIndex;
    }
    
    public int SecondIndex( )
    {
        return m_secondIndex;
    }
    
    public bool IsHandled( )
    {
        return m_handled ;
    }
    
    public void SetHandled( bool value )
    {
        m_handled = value;
    }
    
}

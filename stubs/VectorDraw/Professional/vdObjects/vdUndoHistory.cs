// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Collections.Generic;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>Undo recording switch: PushEnable saves the current state and sets a new one, PopEnable restores it.</summary>
    public class vdUndoHistory
    {
        private readonly Stack<bool> m_Stack = new Stack<bool>();

        internal bool Enabled { get; private set; } = true;

        public void PushEnable(bool enable)
        {
            m_Stack.Push(Enabled);
            Enabled = enable;
        }

        public void PopEnable()
        {
            if (m_Stack.Count > 0) Enabled = m_Stack.Pop();
        }
    }
}

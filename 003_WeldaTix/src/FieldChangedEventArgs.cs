/*
 * Event data carrying the merge field that changed, set once in the constructor.
 */
using System;
using TXTextControl.DocumentServer.Fields;

namespace WeldaTix
{
    public class FieldChangedEventArgs : EventArgs
    {
        public MergeField Field { get; private set; }

        public FieldChangedEventArgs(MergeField field)
        {
            Field = field;
        }

    }
}

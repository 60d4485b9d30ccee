/*
 * Helpers for placing merge fields relative to merge blocks in a TextControl document.
 * GetMergeBlocksFlattened builds one position-sorted list of blocks from the control's prefixed
 * sub text parts. The IsInside overloads test whether a field lies wholly within one block or any
 * of several, and ToFieldAdapter wraps MERGEFIELD fields.
 */
using System;
using System.Collections.Generic;
using TXTextControl;
using TXTextControl.DocumentServer;
using TXTextControl.DocumentServer.Fields;

namespace WeldaTix
{
    static class FieldNavigatorExtensions
    {
        public static bool
        IsInside(this ApplicationField field, FieldNavigator.MergeBlock block)
        {
            // Containment is inclusive at both ends: a field at Start 10 with Length 5 ends at 15
            // and still counts as inside a block spanning 8 to 15.
            int fieldEnd = field.Start + field.Length;
            return block.Start <= field.Start && block.End >= fieldEnd;
        }

        public static bool
        IsInside(this ApplicationField field, IEnumerable<FieldNavigator.MergeBlock> blocks)
        {
            foreach (var block in blocks)
            {
                if (IsInside(field, block))
                    return true;
            }

            return false;
        }

        public static
        IList<FieldNavigator.MergeBlock>
        GetMergeBlocksFlattened(this TextControl textControl)
        {
            var results = new List<FieldNavigator.MergeBlock>();

            // With no sub text parts at all, the empty list is returned at once.
            if (textControl.SubTextParts.Count == 0)
                return results;

            var subTextParts = new List<SubTextPart>();

            foreach (SubTextPart subPart in textControl.SubTextParts)
            {
                // The name is lower-cased before the prefix test, so a prefix with any upper-case
                // letter would match nothing.
                if (!String.IsNullOrEmpty(subPart.Name) && subPart.Name.ToLower().StartsWith(MailMerge.MergeBlockNamePrefix))
                    subTextParts.Add(subPart);
            }

            foreach (var subPart in subTextParts)
            {
                var block = new FieldNavigator.MergeBlock(subPart, textControl);
                results.Add(block);
            }

            results.Sort(FieldNavigator.MergeBlock.SortPosition);

            return results;
        }

        public static
        MergeField
        ToFieldAdapter(this ApplicationField field)
        {
            switch (field.TypeName)
            {
                case "MERGEFIELD":
                    return new MergeField(field);
            }

            // Any other field type yields null, so callers must check the result.
            return null;
        }
    }

    class MergeBlockPositionComparer : IComparer<FieldNavigator.MergeBlock>
    {
        int
        IComparer<FieldNavigator.MergeBlock>.Compare(FieldNavigator.MergeBlock x, FieldNavigator.MergeBlock y)
        {
            return x.Start - y.Start;
        }
    }

    class MergeBlockLengthComparer : IComparer<FieldNavigator.MergeBlock>
    {
        int
        IComparer<FieldNavigator.MergeBlock>.Compare(FieldNavigator.MergeBlock x, FieldNavigator.MergeBlock y)
        {
            return x.Length - y.Length;
        }
    }
}

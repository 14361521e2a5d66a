using System;

namespace DG.Resources
{
    /// <summary>
    /// What Strings does to a text after looking it up. Flags; they combine with |. Every spelling
    /// the code uses is here: spellings of one operation share its value, and the spellings that ask
    /// for the text as it stands share Default (0).
    /// </summary>
    [Flags]
    public enum Ops
    {
        /// <summary>The text as it stands (an access-key ampersand in it is kept).</summary>
        Default = 0, None = 0, NONE = 0, Normal = 0, NORMAL = 0, enumStringGetDefault = 0, Text = 0, TOnly = 0,
        ForceText = 0, Initialize = 0, Dynamic = 0, Transform = 0, Menu = 0, Punctuation = 0, Left = 0, Right = 0,
        Middle = 0, Next = 0, Append = 0, AddFrom = 0, Suffix = 0, UsePrefix = 0, GetTitleContent = 0,
        OP_FORM_BASE = 0, NoFieldName = 0, License = 0, Slug = 0, Subst = 0, NoReplace = 0, NonTerminating = 0,
        dgLocBtn = 0, Brackets = 0, BE = 0, AccessKey = 0, Accelerator = 0, AMP = 0, amp = 0, AMPEND = 0,
        Lower = 0, LOWER = 0, Upper = 0,

        /// <summary>Removes the access-key ampersand ("&amp;Save" gives "Save").</summary>
        StripAmpersand = 0x1, RemoveAmpersand = 0x1, STRIP_AMPERSAND = 0x1, NoAccelerator = 0x1,
        StripAccelerator = 0x1, NoMnemonic = 0x1,

        /// <summary>Ends the text with a colon (a field label), unless it has one.</summary>
        Colon = 0x2, colon = 0x2, ColonPostfix = 0x2, ColonAppend = 0x2, AppendColon = 0x2, AddColon = 0x2,
        OPS_ADDCOLON = 0x2, Label = 0x2, LBLTEXT = 0x2, dgLocLabel = 0x2,

        /// <summary>Removes a closing colon.</summary>
        NoColon = 0x4,

        /// <summary>Ends the text with "..." (a command that opens a dialog), unless it has them.</summary>
        Ellipsis = 0x8, AppendThreeDots = 0x8, OPS_ADDELLIPSIS = 0x8, ELLIPSES = 0x8,

        /// <summary>Makes the first letter a capital.</summary>
        UPPER_FIRST = 0x10, capitalize = 0x10, INITIAL_CAP = 0x10, ucFirstCharacter = 0x10, FirstCapOnly = 0x10,
        ForceTextCap = 0x10,

        /// <summary>Removes blanks around the text.</summary>
        dgLocTrim = 0x80, Shortened = 0x80, Gridize = 0x80,

        /// <summary>Puts a blank between the words of a run-together text ("SelectAll" gives "Select All").</summary>
        WhiteSpace = 0x100,

        /// <summary>Removes HTML tags.</summary>
        NOHTML = 0x200,

        /// <summary>Decodes HTML entities ("&amp;amp;" gives "&amp;").</summary>
        soDecode = 0x400,

        /// <summary>Removes quotation marks.</summary>
        soStripQuotes = 0x800,

        /// <summary>The key is expected in the resource file: a missing one is traced.</summary>
        Require = 0x1000, Expected = 0x1000,

        /// <summary>Ends the text with a colon and a blank.</summary>
        AppendColonSpace = 0x2000 | Colon,

        /// <summary>Turns "\n" written in the text, and &lt;br&gt;, into line breaks (message boxes).</summary>
        FormatMsgBoxLineBreak = 0x4000,
    }
}

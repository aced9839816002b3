/*
 * Enumerations whose members carry explicit integer codes for exchanging typed values with the
 * M-Files web service.
 */
namespace MFiles.Mfws.Structs
{
    /// <summary>
    /// The explicit numbers match the web service API's values; renumbering would make values sent
    /// or received map to the wrong member.
    /// </summary>
    public enum MFACLMode
    {
        Simple = 0,
        AutomaticPermissionsWithComponents = 1
    }

    public enum MFAuthType
    {
        /// <summary>
        /// Unknown is 0, so an unset field or default(MFAuthType) reads as Unknown.
        /// </summary>
        Unknown = 0,
        LoggedOnWindowsUser = 1,
        SpecificWindowsUser = 2,
        SpecificMFilesUser = 3
    }

    public enum MFAutomaticValueType
    {
        None = 0,
        CalculatedWithPlaceholders = 1,
        CalculatedWithVBScript = 2,
        AutoNumberSimple = 3,
        WithVBScript = 4
    }

    public enum MFCheckOutStatus
    {
        CheckedIn = 0,
        CheckedOut = 1,
        CheckedOutToMe = 2
    }

    /// <summary>
    /// No member is 0, so default(MFDataType) and any gap such as 4 are accepted casts that match
    /// no named member.
    /// </summary>
    public enum MFDataType
    {
        Text = 1,
        Integer = 2,
        Floating = 3,
        Date = 5,
        Time = 6,
        Timestamp = 7,
        Boolean = 8,
        Lookup = 9,
        MultiSelectLookup = 10,
        Integer64 = 11,
        MultiLineText = 13
    }

    public enum MFFolderContentItemType
    {
        Unknown = 0,
        ViewFolder = 1,
        PropertyFolder = 2,
        TraditionalFolder = 3,
        ObjectVersion = 4
    }

    public enum MFObjectVersionFlag
    {
        /// <summary>
        /// Without a [Flags] attribute, a combined value such as 3 casts without error but ToString
        /// prints "3".
        /// </summary>
        None = 0,
        Completed = 1,
        HasRelatedObjects = 2
    }

    public enum MFRefreshStatus
    {
        None = 0,
        Quick = 1,
        Full = 2
    }
}

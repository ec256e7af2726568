namespace AppFrameWork
{
    /// <summary>
    /// Selects how a results table cell is shown. STRING is 0 and so the default for an unset
    /// field; values are implicit, so order matters.
    /// </summary>
    public enum ResultsTableField
    {
        STRING,
        PASS_FAIL_ICON,//icon which indicates pass or fail
        INT,
        DOUBLE,
        BOOL,
        BYTE,
        INT16,
        SUB_TABLE,//sub table inside a main table
        CUSTOM_BUTTON,//custom button to show any custom message
        CUSTOM_CHECKBOX,//custom checkbox to show any custom message
        CUSTOM_COMBOBOX,//custom combobox to show any custom message
        CUSTOM_PROGRESSBAR,//custom progress to show any custom message
    }
}

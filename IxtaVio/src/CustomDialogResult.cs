/*
 * Names the custom dialog outcomes; Cancel is zero, so it is the default value.
 */
namespace IxtaVio {
    public enum CustomDialogResult
    {
        Cancel,
        MinimumValue,
        MaximumValue,
        PreviousValue
    }
}

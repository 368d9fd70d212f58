/*
 * Names the bulk table edits; NotSet is zero, so it is the default value.
 */
namespace IxtaVio {
    public enum BulkEditModes
    {
        NotSet,
        Add,
        Subtract,
        Step,
        Insert,
        Linear
    }
}

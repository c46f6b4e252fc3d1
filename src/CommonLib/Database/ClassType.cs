/*
 * Tells the field mapper whether its target is a class or a struct.
 */
namespace CommonLib.Database {
    internal enum ClassType {
        CLASS,
        STRUCT
    }
}

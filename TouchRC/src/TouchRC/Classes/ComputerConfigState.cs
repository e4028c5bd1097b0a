/*
 * Two states telling whether a computer configuration is being edited or created.
 */
namespace TouchRC.Classes
{
    public enum ComputerConfigState
    {
        Edit,
        New
    }
}

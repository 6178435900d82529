/*
 * Gives four combo boxes fixed child positions 9, 11, 13 and 15.
 */
namespace SyveTor.Views
{
    enum ExpanderChildrenIndizies : int
    {
        ComboBoxAlarm = 9,
        ComboBoxFault = 11,
        ComboBoxOutOfService = 13,
        ComboBoxReliability = 15
    }
}

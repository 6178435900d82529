/*
 * Lists the ways a value may be chosen: none, drop-down or editable list.
 */
namespace SyveTor.Model.BACnet
{
    public enum eListType
    {
        None,
        DropDownBox,
        EditableList
    }
}

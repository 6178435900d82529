/*
 * Selects whether a grid column shows text boxes or check boxes.
 */
namespace SyveTor.Model
{
    public enum eColumnType
    {
        TextBoxColumn,

        CheckBoxColumn
    }
}

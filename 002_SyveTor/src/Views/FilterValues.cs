/*
 * Three filter states; NoFilter, value zero, is the default.
 */
namespace SyveTor.Views
{
    enum FilterValues
    {
        NoFilter,

        FilterDisabled,

        FilterEnabled

    }
}

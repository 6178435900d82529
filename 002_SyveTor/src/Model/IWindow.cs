/*
 * Defines the minimal window operations a model can request: show, activate and close.
 */
namespace SyveTor.Model
{
    public interface IWindow
    {
        void Show();
        bool Activate();
        void Close();
    }
}

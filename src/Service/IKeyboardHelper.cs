namespace Service
{
    /// <summary>
    /// Implemented by each platform project.
    /// </summary>
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}

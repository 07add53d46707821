namespace WizControls
{
    /// <summary>
    /// The flows a wizard walks and what its pages are for.
    /// </summary>
    public class WizConst
    {
        public enum ACTION_TYPE
        {
            REGISTER,
            VIEW_REGISTERED,
            RETURN,
            ACTIVATE,
        }

        public enum PAGE_PURPOSE
        {
            RADIOFEATURE,
        }
    }
}

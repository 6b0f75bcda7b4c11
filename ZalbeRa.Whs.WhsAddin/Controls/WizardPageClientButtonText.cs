/*
 * Enumerates the button captions a wizard page client can use, from NoButton through Back, Next,
 * Finish and Retry.
 */
namespace ZalbeRa.Whs.WhsAddin.Controls
{
    public enum WizardPageClientButtonText
    {
        NoButton,
        Apply,
        Back,
        Cancel,
        Close,
        Done,
        Finish,
        Next,
        Ok,
        Refresh,
        RestartLater,
        RestartNow,
        Retry
    }
}

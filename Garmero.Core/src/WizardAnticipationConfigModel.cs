namespace Garmero.Core
{
    /// <summary>
    /// Reply of the wizard's anticipation check; the app only looks at whether it succeeded.
    /// </summary>
    public class WizardAnticipationConfigModel
    {
    }
}

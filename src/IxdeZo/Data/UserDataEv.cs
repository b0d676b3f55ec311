namespace IxdeZo.Data
{
    /// <summary>
    /// The UserDataEventManager keys under the name the mail and pet-store code uses; the
    /// constants are those of UserDataEventManager.EventName.
    /// </summary>
    public class UserDataEv : UserDataEventManager.EventName
    {
    }
}

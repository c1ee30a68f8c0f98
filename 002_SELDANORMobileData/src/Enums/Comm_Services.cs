namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The service of a message recipient as the editor names it; a recipient carries the service
    /// of its address comm entry, so the values are those of Client_CommServices (Personen is an
    /// internal user, Client_CommServices.Internal).
    /// </summary>
    public enum Comm_Services
    {
        Email = (int)Client_CommServices.Email,
        Personen = (int)Client_CommServices.Internal
    }
}

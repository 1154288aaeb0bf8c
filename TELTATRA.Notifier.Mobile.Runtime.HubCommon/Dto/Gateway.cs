namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto
{
    /// <summary>
    /// A gateway user and the Azure AD application it signs in to.
    /// </summary>
    public class Gateway
    {
        /// <summary>
        /// Gets or sets the scope that the token is asked for.
        /// </summary>
        public string Resource { get; set; }

        /// <summary>
        /// Gets or sets the application (client) id.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Gets or sets the tenant.
        /// </summary>
        public string Authority { get; set; }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string Password { get; set; }
    }
}

// Stand-in for the maker's shared library TELTATRA.BusinessCore, which can't be had:
// the strings that this project reads, from StringResources.resx.
namespace TELTATRA.BusinessCore.Resources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    public class StringResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("TELTATRA.BusinessCore.Resources.StringResources", typeof(StringResources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to invalid domain.
        /// </summary>
        public static string Message_InvalidDomain => ResourceManager.GetString("Message_InvalidDomain", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to The gateway's user name or password is empty.
        /// </summary>
        public static string Message_InvalidGatewayUsernamePasswordEmpty => ResourceManager.GetString("Message_InvalidGatewayUsernamePasswordEmpty", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to invalid user name or password.
        /// </summary>
        public static string Message_InvalidUsernameOrPassword => ResourceManager.GetString("Message_InvalidUsernameOrPassword", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to the password has expired.
        /// </summary>
        public static string Message_PasswordIsExpired => ResourceManager.GetString("Message_PasswordIsExpired", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Unable to authenticate {0}.
        /// </summary>
        public static string Message_UnableToAuthenticateFor => ResourceManager.GetString("Message_UnableToAuthenticateFor", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Unable to authenticate the gateway: 
        /// </summary>
        public static string Message_UnableToAuthenticateGateway => ResourceManager.GetString("Message_UnableToAuthenticateGateway", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Unable to invoke cloud method {0} for runtime {1}: {2}
        /// </summary>
        public static string Message_UnableToInvokeCloudMethod => ResourceManager.GetString("Message_UnableToInvokeCloudMethod", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to unknown domain.
        /// </summary>
        public static string Message_UnknownDomain => ResourceManager.GetString("Message_UnknownDomain", resourceCulture);
    }
}

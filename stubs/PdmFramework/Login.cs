/*
 * Stand-in for the PDM framework's login gateway. The licensed forms stand for the licence server
 * and always refuse. A preview connection opens only when the environment variable PDM_PREVIEW_FILE
 * names the previewed file; opening it raises Connected.
 */
using System;

namespace TFlex.PdmFramework.Login
{
    public static class LoginGateway
    {
        public const string PreviewFileVariable = "PDM_PREVIEW_FILE";

        public static event EventHandler Connected;

        public static IServiceSet ServiceSet { get; private set; }

        public static IServiceSet OpenFilePreviewConnection()
        {
            string file = Environment.GetEnvironmentVariable(PreviewFileVariable);
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }
            ServiceSet = new ServiceSet();
            Connected?.Invoke(null, EventArgs.Empty);
            return ServiceSet;
        }

        public static IServiceSet OpenConnection(bool silent, string license)
        {
            return null;
        }

        public static IServiceSet OpenConnection(string connectionData, string license)
        {
            return null;
        }

        public static bool Connect(bool silent, string license)
        {
            return false;
        }
    }
}

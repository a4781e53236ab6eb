using System.Web.Management;

namespace Zallania.WebOS.Core
{
    // Define some custom events to raise for Web Events
    public class MyCustomEvent : WebBaseEvent
    {
        /// <summary>
        /// ASP.NET requires custom Web event codes above WebEventCodes.WebExtendedBase (100000);
        /// 200001 meets that.
        /// </summary>
        public const int MySampleEventCode = 200001;

        public MyCustomEvent(string message)
            : base(message, null, MySampleEventCode)
        {
        }
    }

}

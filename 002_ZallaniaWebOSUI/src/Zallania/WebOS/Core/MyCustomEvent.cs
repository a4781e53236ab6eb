using System.Web.Management;

namespace Zallania.WebOS.Core
{
  public class MyCustomEvent :
    WebBaseEvent
  {
    public const int MySampleEventCode = 200001;

    public MyCustomEvent(string message) :
      base(message,
            null,
            MySampleEventCode)
    {

    }
  }
}

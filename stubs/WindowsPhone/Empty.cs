// Stand-ins for phone namespaces that RalviZa imports and calls nothing in: one empty type each.
namespace Microsoft.Phone.Controls.Primitives
{
    public class PivotHeadersControl
    {
    }
}

namespace Microsoft.Phone.Info
{
    public class DeviceStatus
    {
    }
}

namespace Microsoft.Phone.Net.NetworkInformation
{
    public class NetworkInterface
    {
    }
}

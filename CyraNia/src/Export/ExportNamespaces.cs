// The editor names these namespaces in its usings; no type of this program lives in them.
namespace CyraNia.Exporting
{
}

namespace CyraNia.Export.V2008
{
}

namespace CyraNia.Export.V2011_2
{
}

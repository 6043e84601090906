// Stand-in for the Airpush ad SDK: the scripts only import its namespace.
namespace Airpush
{
}

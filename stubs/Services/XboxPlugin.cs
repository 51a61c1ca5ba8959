// Stands in for the Xbox plug-in types the scripts name: Storage.TitleStorage and UnityPluginLog.LogChannels
// (the enum's underlying values are invented).
namespace Storage
{
    public class TitleStorage { }
}

namespace UnityPluginLog
{
    public enum LogChannels { Error, Fatal }
}

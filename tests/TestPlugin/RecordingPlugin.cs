/*
 * Lets tests see which program events fire and in what order, by adding a text entry to a list
 * from handlers that Init hooks to Program's static plugin events. Root events record the root's
 * GUID, and the statistics handler also adds one statistic.
 */
using System;
using System.Collections.Generic;
using RootSnap;
using RootSnap.Data;
using RootSnap.Plugins;

namespace TestPlugin
{
    /// <summary>
    /// A plugin that records every event the program raises and adds one statistic of its own.
    /// </summary>
    public class RecordingPlugin : PluginInterface
    {
        /// <summary>
        /// Entries keep the order in which the events were raised.
        /// </summary>
        public List<string> Events = new List<string>();

        /// <summary>
        /// Each call adds another set of handlers, so calling Init twice records every later event
        /// twice.
        /// </summary>
        public void Init()
        {
            Events.Add("Init");
            Program.PluginEvent_Startup += e => Events.Add("Startup");
            Program.PluginEvent_Shutdown += e => Events.Add("Shutdown");
            Program.PluginEvent_FindRoots += (thumbnail, root) => Events.Add("FindRoots " + root.GUID);
            Program.PluginEvent_RootStatistics += (root, statistics) =>
            {
                Events.Add("RootStatistics " + root.GUID);
                // Added to the list passed with the event, with a fixed value tests can find.
                Statistic statistic = new Statistic();
                statistic.Title = "Plugin Statistic";
                statistic.Data = 42;
                statistics.Add(statistic);
            };
        }
    }
}

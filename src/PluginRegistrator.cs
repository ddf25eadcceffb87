/*
 * Registers the Inventor document retriever with the plugin service registry when the plugin class
 * is constructed.
 */
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;

using Finkit.ManicTime.Shared.Plugins;

namespace Plugins.AutoDeskInventor
{
    [Plugin]
    public class PluginRegistrator
    {
        public PluginRegistrator(IServiceRegistry serviceRegistry)
        {
            // One retriever instance is created here and handed to the registry.
            serviceRegistry.RegisterInstance<IDocumentRetreiver>(new InventorRetriever());
        }
    }
}

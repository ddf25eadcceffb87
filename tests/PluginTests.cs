/*
 * Loads the plug-in assembly through the stub Host, which constructs each type marked with the
 * plugin attribute and passes itself in. It then resolves the registered IDocumentRetreiver and
 * checks its type and how it answers for two process names.
 */
using System;

using Finkit.ManicTime.Shared.Plugins;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using Plugins.AutoDeskInventor;
using Xunit;

public class PluginTests
{
    static IDocumentRetreiver Retriever()
    {
        return Host.Load(typeof(InventorRetriever).Assembly).Resolve<IDocumentRetreiver>();
    }

    [Fact]
    public void LoadingRegistersInventorRetriever()
    {
        Assert.IsType<InventorRetriever>(Retriever());
    }

    [Fact]
    public void OnlyInventorReachesTheComLookup()
    {
        var retriever = Retriever();
        Assert.Null(retriever.GetDocument(new ApplicationInfo { ProcessName = "notepad" }));
        // A non-Inventor name must give null, while "INVENTOR" is expected to throw
        // ArgumentNullException instead.
        Assert.Throws<ArgumentNullException>(() => retriever.GetDocument(new ApplicationInfo { ProcessName = "INVENTOR" }));
    }
}

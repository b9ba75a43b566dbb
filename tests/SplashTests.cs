using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SplashTests
{
    [Fact]
    public void SplashLoadsTheMenuAfterTwoSeconds()
    {
        string loaded = null;
        Host.Register("Begin", () => loaded = "Begin");
        new GameObject("splash").AddComponent<anquan>();
        Host.Frame(0);
        Host.Frame(1.9f);
        Assert.Null(loaded);
        Host.Frame(0.2f);
        Assert.Equal("Begin", loaded);
    }
}

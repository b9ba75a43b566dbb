/*
 * Checks that the splash scene loads "Begin" only once two seconds have passed; the tests share
 * static state, so the assembly runs them one at a time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SplashTests
{
    [Fact]
    public void SplashLoadsTheMenuAfterTwoSeconds()
    {
        TestScene.Load("Splash");
        string loaded = null;
        Host.Register("Begin", () => loaded = "Begin");
        Host.Frame(1.9f);
        Assert.Null(loaded);
        Host.Frame(0.2f);
        Assert.Equal("Begin", loaded);
    }
}

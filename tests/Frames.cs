using System;
using System.Threading;
using UnityEngine;
using Xunit;

public static class Frames
{
    /// <summary>Runs frames while the pool threads answer, for at most about two seconds.</summary>
    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Thread.Sleep(1);
            Engine.RunFrame();
        }
        Assert.True(done());
    }
}

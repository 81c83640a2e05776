/*
 * Runs one timer through the engine's frames. The App scene is loaded so that App.instance exists,
 * and a timer ending 1.5 s after server time ticks once when it is registered. The server clock is
 * then moved 2 s ahead, so the end lies half a second in the past, and two frames add just one
 * more tick, with no time left, and one call of the done callback.
 */
using System;
using System.Collections.Generic;
using drataVio;
using drataVio.core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class TimerControllerTests
    {
        [Fact]
        public void TimerTicksEachSecondUntilItsEndThenIsDone()
        {
            // the App scene: App.Awake sets App.instance, whose coroutine runs the timers
            SceneManager.Register("App", () => new GameObject("App").AddComponent<App>());
            SceneManager.LoadSceneAsync("App", LoadSceneMode.Single);
            var ticks = new List<double>();
            var done = 0;
            TimerController.RegisterTimer(App.ServerNow.AddSeconds(1.5), ticks.Add, TimerController.Timer.CountType.Passed, () => done++);
            Assert.Single(ticks); // ticks at once
            App.serverTimeDelta += TimeSpan.FromSeconds(2);
            EngineLoop.RunFrame(1f);
            EngineLoop.RunFrame(1f);
            Assert.Equal(2, ticks.Count);
            Assert.True(ticks[0] > 1 && ticks[1] <= 0);
            Assert.Equal(1, done);
        }
    }
}

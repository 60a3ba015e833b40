/*
 * Checks that FestivalTaskHelper keeps its daily counters in task.dat across a restart. A saved
 * date of an earlier day clears those counters, while the Facebook login reward stays recorded.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class FestivalTaskHelperTests : GameTest
{
    static FestivalTaskHelper StartHelper()
    {
        // Player.Frame runs one frame, so the new component's startup has run before the helper is
        // used.
        var helper = new GameObject("FestivalTaskHelper").AddComponent<FestivalTaskHelper>();
        Player.Frame();
        return helper;
    }

    [Fact]
    public void KeepsTodaysCountersAcrossARestartAndStartsALaterDayFromZero()
    {
        FestivalTaskHelper helper = StartHelper();
        helper.SaveDailyPassedLevels();
        helper.SaveDailyPlayWheelTimes();
        helper.SaveDailyPlayWheelTimes();
        helper.SaveGotRewardFacebookLogin();

        Restart();
        helper = StartHelper();
        Assert.Equal(1, helper.GetDailyPassedLevels());
        Assert.Equal(2, helper.GetDailyPlayWheelTimes());
        Assert.True(helper.GotRewardFacebookLogin());

        string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        // task.dat holds one BinaryFormatter-serialized string; replacing today's date in it with
        // yesterday's makes the saved counters a day old without changing anything else.
        var formatter = new BinaryFormatter();
        string json;
        using (FileStream file = File.OpenRead(DataFile("task.dat")))
            json = (string)formatter.Deserialize(file);
        using (FileStream file = File.Create(DataFile("task.dat")))
            formatter.Serialize(file, json.Replace(DateTime.Now.ToString("yyyy-MM-dd"), yesterday));

        Restart();
        helper = StartHelper();
        Assert.Equal(0, helper.GetDailyPassedLevels());
        Assert.Equal(0, helper.GetDailyPlayWheelTimes());
        Assert.True(helper.GotRewardFacebookLogin());
        Assert.True(helper.IsFacebookLogin());
    }
}

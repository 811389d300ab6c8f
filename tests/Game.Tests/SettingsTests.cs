using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void Settings_GraphicsQuality_KeptInPlayerPrefs()
    {
        int announced = -1;
        GTAQualitySettingsParams.OnQualityChanged += q => announced = q;
        GTAQualitySettingsParams.SavedQualitySetting = 2;
        PlayerPrefs.Save();
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Assert.Equal(2, PlayerPrefs.GetInt("QualitySettings"));
        Assert.Equal(2, announced);
    }
}

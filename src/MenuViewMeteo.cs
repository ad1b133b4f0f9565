/*
 * Edits the weather with five sliders. InitView takes the mode from Master.WeatherEngine and the
 * other values from PlayerPrefs. The change handlers update the labels and keep cloud cover and
 * weather type consistent. Home saves everything before going back. The mode slider uses three
 * positions, 0, 0.5 and 1, for "real", "random" and "settings".
 */
using UnityEngine;


public class MenuViewMeteo : MenuView
{
    public UISlider SldMode;
    public UISlider SldTime;
    public UISlider SldClouds;
    public UISlider SldType;
    public UISlider SldWind;
    public GameObject PanelSettings;

    public UILabel LblMeteoEngine;
    public UILabel LblMeteoTime;
    public UILabel LblMeteoClouds;
    public UILabel LblMeteoType;

    public override void InitView()
    {
        base.InitView();

        // Any other engine string leaves the mode slider at its current value.
        switch (Master.WeatherEngine)
        {

            case "real":
                SldMode.value = 0f;
                break;
            case "random":
                SldMode.value = 0.5f;
                break;
            case "settings":
                SldMode.value = 1f;
                break;
        }
        
        SldTime.value = PlayerPrefs.GetFloat("weathertime", 0.5f);
        SldClouds.value = PlayerPrefs.GetFloat("weatherclouds", 0.2f);
        SldType.value = PlayerPrefs.GetFloat("weathertype", 0f);
        SldWind.value = PlayerPrefs.GetFloat("weatherwind", 0f);

    }

    public void Home()
    {
        // Taking the floor of value*2 turns 0, 0.5 and 1 into cases 0, 1 and 2; any other result
        // leaves WeatherEngine unchanged.
        switch (Mathf.FloorToInt(SldMode.value * 2f))
        {
            case 0:
                Master.WeatherEngine = "real";
                break;
            case 1:
                Master.WeatherEngine = "random";
                break;
            case 2:
                Master.WeatherEngine = "settings";
                break;
        }
        PlayerPrefs.SetString("weatherengine", Master.WeatherEngine);
        PlayerPrefs.SetFloat("weathertime", SldTime.value);
        PlayerPrefs.SetFloat("weatherclouds", SldClouds.value);
        PlayerPrefs.SetFloat("weathertype", SldType.value);
        PlayerPrefs.SetFloat("weatherwind", SldWind.value);
        // This call comes only after every value has been written to PlayerPrefs.
        PlayBox.LoadPlayBoxes();
        
        MenuMaster.instance.Back();
    }

    public void Mode()
    {
        // The detail panel shows only when the slider sits exactly at 1, the "settings" position.
        PanelSettings.SetActive(SldMode.value == 1f);
        switch (Mathf.FloorToInt(SldMode.value * 2f))
        {
            case 0:
                LblMeteoEngine.text = Localization.Get("REAL");
                break;
            case 1:
                LblMeteoEngine.text = Localization.Get("RANDOM");
                break;
            case 2:
                LblMeteoEngine.text = Localization.Get("SETTINGS");
                break;
        }
    }

    public void MeteoClouds()
    {
        // Cloud cover has five steps, value*4 rounded: the default 0.2 gives 0.8, which is case 1,
        // "few".
        switch (Mathf.RoundToInt(SldClouds.value * 4f))
        {
            // Any cover below overcast resets a type above 0.25 to normal, because rain, storm and
            // snow set cover to overcast in MeteoType.
            case 0: LblMeteoClouds.text = Localization.Get("meteo_CLOUDSNONE"); if( SldType.value > .25f ) { SldType.value = 0; } break;
            case 1: LblMeteoClouds.text = Localization.Get("meteo_CLOUDSFEW"); if( SldType.value > .25f ) { SldType.value = 0; } break;
            case 2: LblMeteoClouds.text = Localization.Get("meteo_CLOUDSSCATTERED"); if( SldType.value > .25f ) { SldType.value = 0; } break;
            case 3: LblMeteoClouds.text = Localization.Get("meteo_CLOUDSBROKEN"); if( SldType.value > .25f ) { SldType.value=0; } break;
            case 4: LblMeteoClouds.text = Localization.Get("meteo_CLOUDSOVERCAST");  break;
        }
    }

    public void MeteoType()
    {
        switch (Mathf.RoundToInt(SldType.value * 4f))
        {
            case 0: LblMeteoType.text = Localization.Get("meteo_NORMAL"); break;
            case 1: LblMeteoType.text = Localization.Get("meteo_FOG"); break;
            // Rain, storm and snow force cloud cover to 1 (overcast); fog and normal leave it as
            // it is.
            case 2: LblMeteoType.text = Localization.Get("meteo_RAIN"); SldClouds.value = 1; break;
            case 3: LblMeteoType.text = Localization.Get("meteo_STORM"); SldClouds.value = 1; break;
            case 4: LblMeteoType.text = Localization.Get("meteo_SNOW"); SldClouds.value = 1; break;
        }
    }

    public void MeteoTime()
    {
        // The slider spans 0 to 24 hours: the default 0.5 reads as TIME UTC 12:00, with the hour
        // zero-padded to two digits.
        LblMeteoTime.text = string.Format("{0} UTC {1:00}:00", Localization.Get("TIME"), Mathf.RoundToInt(SldTime.value * 24f));
    }

}

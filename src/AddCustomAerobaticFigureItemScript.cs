/*
 * Shows a location picture for a custom aerobatic figure item. InitView matches the location name
 * exactly, picks one of four textures and crops it to a vertical band; a name with no matching
 * case leaves the texture and crop unchanged.
 */
using UnityEngine;

public class AddCustomAerobaticFigureItemScript : MonoBehaviour
{
    public Texture2D[] locationTextures;
    public UITexture locationUITexture;

    public void InitView(string location)
    {
        switch (location)
        {
            case "Rivolto":
                locationUITexture.mainTexture = locationTextures[0];
                // uvRect shows a band 0.34041 of the texture's width, at full height, starting at
                // a per-location x offset. locationTextures must hold at least four entries for
                // the last case.
                locationUITexture.uvRect = new Rect(0.59f, 0, 0.34041f, 1);
                break;
            case "RAF Fairford":
                locationUITexture.mainTexture = locationTextures[1];
                locationUITexture.uvRect = new Rect(0.56f, 0, 0.34041f, 1);
                break;
            case "Terracina":
                locationUITexture.mainTexture = locationTextures[2];
                locationUITexture.uvRect = new Rect(0.33f, 0, 0.34041f, 1);
                break;
            case "Manerba":
                locationUITexture.mainTexture = locationTextures[3];
                locationUITexture.uvRect = new Rect(0.31f, 0, 0.34041f, 1);
                break;
        }
    }
}

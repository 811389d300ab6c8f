/*
 * Holds only the asset path of the font map; it has no behaviour.
 */
using UnityEngine;

public class CreateFontMap
{

    const string ASSET_NAME = "Localization/FontMap.asset";

}

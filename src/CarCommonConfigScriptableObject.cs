/*
 * Asset holding one CarCommonConfig, creatable from Unity's Create menu.
 */
using UnityEngine;
using Cars;

[CreateAssetMenu]
public class CarCommonConfigScriptableObject : ScriptableObject
{
    public CarCommonConfig commonConfig = new CarCommonConfig();
}

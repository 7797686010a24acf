/*
 * Asset that holds one AnimalCommonConfig instance and can be created from Unity's asset menu.
 */
using Animals;
using Common.Utils;
using Gameplay;
using Gameplay.Audio;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu]
public class AnimalCommonConfigScriptableObject : ScriptableObject
{
    public AnimalCommonConfig commonConfig = new AnimalCommonConfig();
}

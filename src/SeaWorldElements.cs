/*
 * Holds scene references to the elements root and to the platform and island prefabs, reachable
 * through the static I.
 */
using UnityEngine;
using DG.Tweening;


using Random = UnityEngine.Random;
 
public class SeaWorldElements : MonoBehaviour
{
    public Transform ElementsRoot; //added and ordered there

    public PlatformDrawer PlatformPrefab; 
    public Transform SmallIslandPrefab;
    public Transform MediumIslandPrefab;
	
    public static SeaWorldElements I;

    void Awake()
    {
        I = this;
    }
}

/*
 * Initialises GameTaskProxy when this component starts.
 */
using DG.Tweening;
using GalaxyHero.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class GlobalInit : MonoBehaviour
{
    void Start()
    {
        GameTaskProxy.Instance.Init();
    }
}

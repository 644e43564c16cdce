/*
 * Builds the current level from GameInfo.SceneList at SceneIndex. Start resolves the scene data,
 * the building parent and the GuardFightMng, then Create places each shelter prefab from Resources
 * at its stored local position and rotation, registers the paths and starts the waves.
 */
using UnityEngine;

public class SceneCreaet : MonoBehaviour
{
    
    private SceneData sceneData;
    private Transform builds;

    private GuardFightMng guardFightMng;
    void Start()
    {
        sceneData = GameInfo.SceneList.sceneDatass[GameInfo.SceneIndex];
        builds= GameObject.Find("2D场景/建筑物").transform;

        guardFightMng= GameObject.Find("管理-合集").GetComponent<GuardFightMng>();
        Create();
    }


    private void Create()
    {
        foreach (ShelterInfo item in sceneData.shelters)
        {
            Transform m_Load= Instantiate<Transform>(Resources.Load<Transform>("场景建筑物/"+ item.name));
            m_Load.SetParent(builds, false);
            m_Load.localPosition = item.pos;
            m_Load.localEulerAngles = item.rotate;
        }
        // Paths are registered before the waves start, since Round draws its spawn paths from
        // MonsterWayMng.
        MonsterWayMng.Instance.SetWays(sceneData.ways);
        guardFightMng.StartWave(sceneData.monsterWaves);
    }
}

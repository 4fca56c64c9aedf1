/*
 * Trigger volume that reacts to objects tagged mainTruck and Finish. With ActiveTrigger set to
 * Enter, a mainTruck entering freezes time, ends the mission and shows the Crashed panel. If
 * SpawnActive is also set, it starts LoadEnterAI, which clones each child of GetList at that
 * child's pose, one every SpawnTime seconds. Finish-tagged objects are destroyed when
 * DestroyActive is set, and with Exit the spawning and destroying happen as objects leave.
 * GetObjectList fills LoadList and UnLoadList for the LoadEnter and LoadExit coroutines, which
 * switch that list on or off step by step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class LoadUnLoad : MonoBehaviour
{
    public enum TriggerType
    {
        Enter,
        Stay,
        Exit
    }

    public GameObject GetList;
    public bool Load = false;
    public bool UnLoad = false;
    public bool SpawnActive = false;
    public bool DestroyActive = false;
    private bool DestroyOn = false;
    public bool SpawnContinue = false;
    public float SpawnTime = 0.2f;
    public float ReSpawnTime = 15;
    public TriggerType ActiveTrigger;
    public GameObject[] LoadList;
    public GameObject[] UnLoadList;

    public void GetObjectList()
    {
        // Reads only direct children. When GetList is unset it uses this object and stores that
        // choice in GetList.
        List<GameObject> tempLs = new List<GameObject>();
        if (GetList != null)
        {
            foreach (Transform child in GetList.transform)
            {
                tempLs.Add(child.gameObject);
            }
        }
        else
        {
            GetList = gameObject;
            foreach (Transform child in GetList.transform)
            {
                tempLs.Add(child.gameObject);
            }
        }
        // Both arrays hold the same objects in child order, and they are empty when there are no
        // children.
        LoadList = new GameObject[tempLs.Count];
        UnLoadList = new GameObject[tempLs.Count];
        for (int i = 0; i < tempLs.Count; i++)
        {
            LoadList[i] = tempLs[i];
            UnLoadList[i] = tempLs[i];
        }
    }
    void Start()
    {
        // OnTriggerEnter and OnTriggerExit fire only for trigger colliders, so the collider is
        // forced into trigger mode.
        if (!GetComponent<BoxCollider>().isTrigger)
        {
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }
    } 

    void OnTriggerEnter(Collider other)
    {
        if (ActiveTrigger == TriggerType.Enter)
        {

            if (other.gameObject.CompareTag("mainTruck"))
            {
                Time.timeScale = 0;
                MissionManager.instance.MissionActive = false;
                UIManager.Instance.SetPanel("Crashed");


            }
            if (DestroyActive && other.gameObject.CompareTag("Finish"))
            {
                // The object is destroyed after a 0.2-second delay.
                Destroy(other.gameObject, 0.2f);
            }
            // Time.timeScale was just set to 0 for this same tag, and WaitForSeconds counts scaled
            // time, so the spawn loop waits until time resumes.
            if (SpawnActive && other.gameObject.CompareTag("mainTruck"))
            {
                SpawnContinue = true;

                StartCoroutine(LoadEnterAI());
            }

        }
          }
    IEnumerator LoadEnterAI()
    {
        // SpawnContinue is read once, when the coroutine starts. Clearing it later does not stop a
        // loop that is already running.
        if (SpawnContinue)
        {
            if (GetList != null)
            {
                foreach (Transform child in GetList.transform)
                {
                    yield return new WaitForSeconds(SpawnTime);
                    // Each clone is placed at the child's world position and rotation, with no
                    // parent.
                    Instantiate(child.gameObject, child.transform.position, child.transform.rotation);
                }
                StopCoroutine(LoadEnterAI());
            }
            else
            {
                StopCoroutine(LoadEnterAI());
            }
        }
        else
        {
            StopCoroutine(LoadEnterAI());
        }

    }

    IEnumerator LoadEnter()
    { 
        // Element 0 stands for the state of the whole list, so LoadList must not be empty. If both
        // Load and UnLoad are set, the second check sees the first pass's result, so the list is
        // switched on and then off again.
        if (Load && !LoadList[0].activeInHierarchy)
        {
            for (int i = 0; i < LoadList.Length; i++)
            {
                yield return new WaitForSeconds(SpawnTime);
                LoadList[i].SetActive(true);
            }
        }
        if (UnLoad && LoadList[0].activeInHierarchy)
        {
            for (int i = 0; i < LoadList.Length; i++)
            {
                yield return new WaitForSeconds(SpawnTime);
                LoadList[i].SetActive(false);
            }
        }
        StopCoroutine(LoadEnter());
    }

    void OnTriggerExit(Collider other)
    {
        if (ActiveTrigger == TriggerType.Exit)
        {

            if (other.gameObject.CompareTag("mainTruck"))
            {
                // Spawning here runs only if SpawnContinue is already true. The coroutine checks
                // it before its first yield, which is before the flag is cleared below.
                StartCoroutine(LoadEnterAI());
                DestroyOn = true;
               
            }
            if (DestroyActive && other.gameObject.CompareTag("Finish"))
            {
                Destroy(other.gameObject, 0.2f);
            }
            if (SpawnActive && other.gameObject.CompareTag("mainTruck"))
            {
                SpawnContinue = false;
            }
          }
    }
    IEnumerator LoadExit()
    {
        // Same steps as LoadEnter: element 0 decides the state, and one object changes per
        // SpawnTime.
        if (Load && !LoadList[0].activeInHierarchy)
        {
            for (int i = 0; i < LoadList.Length; i++)
            {
                yield return new WaitForSeconds(SpawnTime);
                LoadList[i].SetActive(true);
            }
        }
        if (UnLoad && LoadList[0].activeInHierarchy)
        {
            for (int i = 0; i < LoadList.Length; i++)
            {
                yield return new WaitForSeconds(SpawnTime);
                LoadList[i].SetActive(false);
            }
        }
        StopCoroutine(LoadExit());
    }
}

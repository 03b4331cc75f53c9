using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

public class Player : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// Dispatches on the entered collider's object name, so renaming scene objects changes which
    /// case runs.
    /// </summary>
    void OnTriggerEnter(Collider obj)
    {
        switch(obj.name)
        {
            case "0":
                
            break;
        }
    }
    void OnCollisionEnter(Collision collision)
    {
     
    }
    // Update is called once per frame
    void Update()
    {
    }

}

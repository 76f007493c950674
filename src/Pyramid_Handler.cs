/*
 * Each player touch deals 2 damage and plays lightning. Every third touch runs a five-second
 * cutscene that moves the camera rig to OldBlackPanther while the gameplay GUI is hidden and the
 * automatic camera is off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class Pyramid_Handler : MonoBehaviour
{
    private CheetahController Controller;
    private int attempt;
    private bool anim;
    private GameObject MainCamera;
    public Transform OldBlackPanther;
    public AudioClip Lightning;
    // Start is called before the first frame update
    void Start()
    {
        attempt = 0;
        Controller = FindObjectOfType<CheetahController>();
        MainCamera = Camera.main.transform.root.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if(anim == true)
        {
            // Lerping by Time.deltaTime each frame covers that fraction of the remaining gap. At
            // 60 frames per second the rig closes about one sixtieth of the gap per frame, so it
            // eases in rather than arriving exactly.
            MainCamera.transform.position = Vector3.Lerp(MainCamera.transform.position, OldBlackPanther.transform.position, Time.deltaTime);
            MainCamera.transform.rotation = Quaternion.Lerp(MainCamera.transform.rotation, OldBlackPanther.transform.rotation, Time.deltaTime);
        }
        
    }
    void OnCollisionEnter(Collision Player)
    {
        if(Player.gameObject.tag == "Player")
        {
            attempt += 1;
            Controller.Damage(2);
            GameManager.Instance.Lightning.Play(); GetComponent<AudioSource>().PlayOneShot(Lightning);
            // The counter resets right after the cutscene starts, so the fourth touch counts as
            // the first again.
            if (attempt == 3)
            {
                StartCoroutine(BlackPanther());
                attempt = 0;
            }
            
        }               
    }

    IEnumerator BlackPanther()
    {
        Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = false;
        anim = true;
        GameManager.Instance.GUIGameplayOff(true);
        this.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(5);
        Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = true;
        GameManager.Instance.GUIGameplayOn(true);
        anim = false;
    }
}

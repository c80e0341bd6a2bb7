/*
 * Plays sounds and shows pooled particles on mouse clicks. A left click plays one sound and shows
 * the block-destroy particle at the clicked point; a right click plays four missile sounds and
 * shows the block-touched particle. Both particle prefabs and a missile prefab are registered with
 * an object pool in Start with a count of 10 each. Click positions are placed at the depth of
 * pivotZObject in front of mainCam3D.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;


#pragma warning disable 0649
public class ZKTestScene : MonoBehaviour
{
    /// <summary>
    /// Created with a null parent, and the pools registered in Start also get a null parent.
    /// </summary>
    MibeniaObjectPool2 objectPool
        = new MibeniaObjectPool2(null);

    [Header("◆ CAM ◆")]
    public Camera mainCam3D;
    public Camera mainCam2D;

    [Header("◆ PIVOT ◆")]
    public Transform pivotZObject;

    [Header("◆ PARTICLE ◆")]
    public GameObject ptcBlockDestroy;
    public GameObject ptcBlockTouched;


    [Header("◆ WEAPON ◆")]
    public GameObject bulletMissile;

    [Header("◆ SoundTest ◆")]
    public AudioMixer basicMixer;
    public AudioMixerGroup amgMaster;
    public AudioSource blockDamage;
    public AudioSource blockHit1;

    
    Vector3 mSavedRayStart = Vector3.zero;
    Vector3 mSavedRayEnd = Vector3.zero;



    // Use this for initialization
    void Start()
    {
        objectPool.addNewPool(ptcBlockDestroy, null, 10);
        objectPool.addNewPool(ptcBlockTouched, null, 10);

        // Weapons
        objectPool.addNewPool(bulletMissile, null, 10);
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Only one button is handled per frame, and the left button is checked first.
            Vector3 clickedPos = this.getClickedWorldPosition();

            // play sound
            StartCoroutine(CRT_SoundTest(1));

            // display particle
            this.showParticle(0, clickedPos);
        }
        else if (Input.GetMouseButtonDown(1))
        {
            Vector3 clickedPos = this.getClickedWorldPosition();

            // play sound
            StartCoroutine(CRT_SoundTest(2));

            // display particle
            this.showParticle(1, clickedPos);
        }
    }


    IEnumerator CRT_SoundTest(int no_)
    {
        if(no_ == 1) {
            blockDamage.Play();
        }
        else if(no_ == 2) {
            // multi fire?
            GameSound.inst.MissileFire();
            // The four fires are spaced 0.08 seconds apart by yielding between them, so the
            // coroutine runs about 0.24 seconds.
            yield return new WaitForSeconds(0.08f);
            GameSound.inst.MissileFire();
            yield return new WaitForSeconds(0.08f);
            GameSound.inst.MissileFire();
            yield return new WaitForSeconds(0.08f);
            GameSound.inst.MissileFire();
        }
    }


    Vector3 getClickedWorldPosition()
    {
        // Screen z is the z distance from the camera to pivotZObject, so ScreenToWorldPoint places
        // the point that far in front of mainCam3D. For a camera looking along the z axis, that
        // puts it on the pivot's plane.
        Vector3 clickScreenPos = new Vector3(Input.mousePosition.x,
                         Input.mousePosition.y,
                         pivotZObject.position.z - mainCam3D.transform.position.z);

        return mainCam3D.ScreenToWorldPoint(clickScreenPos);
        
    }

    bool didClickScreen()
    {
        // check is mouse pressed
        if (Input.GetMouseButtonDown(0) == false) {
            return false;
        }


        // get the clicked position.
        Vector3 clickScreenPos = new Vector3(Input.mousePosition.x, 
                                             Input.mousePosition.y,
                                             pivotZObject.position.z - mainCam3D.transform.position.z);
        Vector3 clickPos = mainCam3D.ScreenToWorldPoint(clickScreenPos);

        // The tested line runs 2 units along +z from the clicked point; its ends are kept in
        // fields so they can be read after the call.
        Vector3 far = new Vector3(clickPos.x, clickPos.y, clickPos.z + 2.0f);

        mSavedRayStart = clickPos;
        mSavedRayEnd = far;

        // get collider and get component.
        RaycastHit hit;
        // Only whether anything was hit is returned; the hit details are not used.
        bool targetHit = Physics.Linecast(clickPos,
                                          far,
                                          out hit);

        return targetHit;
    }




    void showParticle(int index_,Vector3 pos_)
    {
        GameObject targetObject = null;
        switch(index_)
        {
            case 0:
                targetObject = ptcBlockDestroy;
                break;
            case 1:
                targetObject = ptcBlockTouched;
                break;
            // Any other index falls back to the block-destroy particle.
            default:
                targetObject = ptcBlockDestroy;
                break;
        }

        GameObject particleGO = objectPool.getObject(targetObject, pos_, Quaternion.identity, false);

        // The fetched object is activated here, after being placed at the click point.
        particleGO.SetActive(true);
    }
}

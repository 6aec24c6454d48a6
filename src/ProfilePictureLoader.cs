/*
 * Shows a user's Facebook portrait, falling back to a default picture. Initialize must run first:
 * it creates the manual fiber that Update steps each frame, and LoadPicture starts the load on
 * that fiber. The load is combined through FiberHelper.Compound with a timer that reveals a
 * progress indicator only if the portrait has not arrived within 0.5 of accumulated frame time.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class ProfilePictureLoader : MonoBehaviour
{
    public GameObject progressIndicator;
    public TextureQuad profilePicture;
    public GameObject defaultPicture;
    private Fiber loadingFiber;
    private FacebookClient facebookClient;
    private TactileCloudUser user;
    private bool pictureLoaded;

    public void Initialize(FacebookClient facebookClient, TactileCloudUser user)
    {
        // Setting the property, not the field, also shows the default picture and hides the
        // portrait.
        PictureLoaded = false;
        this.facebookClient = facebookClient;
        this.user = user;
        progressIndicator.SetActive(false);
        loadingFiber = new Fiber(FiberBucket.Manual);
    }
    
    public void LoadPicture()
    {
        if(user == null)
            return;
        
        loadingFiber.Start(DoLoadPicture());
        // Stepping right away begins the load in this frame instead of waiting for the next
        // Update.
        loadingFiber.Step();
    }
    
    public bool PictureLoaded
    {
        get{ return pictureLoaded; }
        set
        {
            pictureLoaded = value;
            profilePicture.gameObject.SetActive(pictureLoaded);
            defaultPicture.gameObject.SetActive(!pictureLoaded);
        }
    }
    
    private void Update()
    {
        if(loadingFiber != null)
            loadingFiber.Step();
    }
    
    private IEnumerator DoLoadPicture()
    {
        if(user == null)
            yield break;
        
        var succes = false;
        Texture2D image = null;
        
        yield return FiberHelper.Compound(
            WaitToShowProgressIndicator(0.5f, () => succes),
            facebookClient.LoadPortrait(user.FacebookId, (error, texture) => 
            {
                image = texture;
                // Success needs both no error and a non-null texture; otherwise the default
                // picture stays shown.
                succes = error == null && image != null;
            })
        );
        
        if(succes)
            profilePicture.SetTexture(image);
        
        PictureLoaded = succes;
        
        // The indicator is hidden whether or not loading succeeded.
        progressIndicator.SetActive(false);
    }
    
    private IEnumerator WaitToShowProgressIndicator(float timeToWait, WaitHandler breakHandler)
    {
        // timeToWait counts down by Time.deltaTime; at 60 frames per second, 0.5 lasts about 30
        // frames unless success ends it first.
        while(timeToWait > 0)
        {
            if(breakHandler())
                yield break;
            
            timeToWait -= Time.deltaTime;
            yield return null;
        }
        
        progressIndicator.SetActive(true);
    }
    
    private delegate bool WaitHandler();
}

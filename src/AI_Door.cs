using UnityEngine;

/// <summary>
/// Door that either opens when something enters its trigger and closes when it leaves, or stays
/// open until something enters its trigger.
/// </summary>
public class AI_Door : AI_GameElement
{
	//********************** types ***************************************

	public delegate void DelegateDoorClosed();


    //******************* private fields *****************************
	
	public bool bIsAutomaticDoor = false;
	private bool bIsOpen = false;
	
	public string sSoundOpen = "door_open",
				  sSoundClose = "door_close",
				  sSoundDeny = "door_deny";
	
	private TWEAK_Sound scrptSound;
	
	private GameObject goCurGameObject;
	
	private SphereCollider scDoor;
	
	/// <summary>
	/// Lets every public method run the set-up even when it is called before Start.
	/// </summary>
	private bool bInit = false;
	
    //***************************** public fields *****************************
	
	public DelegateDoorClosed doorClosed;  //Event launch when the door is closed
	
    //**************************** private methods ******************************
	
	//Get variables and set intial values for variables
	private void Start()
	{
		CheckInit();
	}
	
	private void CheckInit()
	{
		if(!bInit)
		{
			// Set first so the OpenDoor call a few lines below, which calls CheckInit again, does
			// not repeat the set-up.
			bInit = true;

			//Get and set fields
			scDoor = gameObject.GetComponent<SphereCollider>();
			
			goCurGameObject = gameObject;
			
			scrptSound = gameObject.GetComponent<TWEAK_Sound>();
			
			if(scrptSound != null)
			{
				scrptSound.CreateSoundInMap(goCurGameObject, sSoundOpen, false, 0.7f);
				scrptSound.CreateSoundInMap(goCurGameObject, sSoundClose, false, 0.7f);
				scrptSound.CreateSoundInMap(goCurGameObject, sSoundDeny, false, 1.0f);
			}
			
			// bIsOpen is always false on the first pass, so this call does not run.
			if(bIsOpen)
				OpenDoor();
			
			if(!bIsAutomaticDoor)
			{
				// A manual door keeps a small off-centre trigger; entering it closes the door.
				scDoor.center = new Vector3(5.5f,0,1.5f);
				scDoor.radius = 2.2f;
			}
		}
	}
	
	public void OpenDoorAndBecomeAutomatic()
	{		
		CheckInit();
		
		if(!bIsOpen)
		{
			bIsAutomaticDoor = true;
			
			// An automatic door uses a larger trigger centred on the door, so it opens and closes
			// as something comes near or moves away.
			scDoor.center = new Vector3(0,0,0);
			scDoor.radius = 2.9f;
			
			OpenDoorTrigger();
		}		
	}
	
	public void CloseDoor()
	{
		CheckInit();
		
		if(bIsOpen)
			CloseDoorTrigger();
	}
	
	public void OpenDoor()
	{
		CheckInit();
		
		if(!bIsOpen)
		{
			bIsAutomaticDoor = false;
			
			scDoor.center = new Vector3(5.5f,0,1.5f);
			scDoor.radius = 2.2f;
			
			OpenDoorTrigger();
		}
	}
	
	public void CloseDoorTrigger()
	{
		CheckInit();
		
		if(bIsOpen)
		{
			//Cross fade to close animation
			animation.CrossFade("close");
		
			if(scrptSound != null)
			{
				scrptSound.PlaySound(sSoundClose);
				scrptSound.StopSound(sSoundOpen);
			}
			
			// Listeners are told before bIsOpen turns false, so they still read the door as open.
			if(doorClosed != null)
				doorClosed();
			
			bIsOpen = false;
		}
	}
	
	public void OpenDoorTrigger()
	{
		CheckInit();
		
		if(!bIsOpen)
		{
			//Cross fade to open animation
			animation.CrossFade("open");
		
			if(scrptSound != null)
			{
				scrptSound.StopSound(sSoundClose);
				scrptSound.PlaySound(sSoundOpen);
			}
			
			bIsOpen = true;
		}
	}
	
	//Method to trigger if the door is an automatic door
	private void OnTriggerEnter(Collider other)
	{
		// Only logs; a null collider still goes on to open or close the door.
		if(other == null)
			Debug.LogWarning("AI_Door::OnTriggerEnter NULL parameter");
		
		//Automatic door means open when player comes close
		if(bIsAutomaticDoor)
			OpenDoorTrigger();
		else
			CloseDoorTrigger();
	}
	
	private void OnTriggerExit(Collider other)
	{
		//Automatic door means close when player is away
		if(bIsAutomaticDoor)
			CloseDoorTrigger();
	}
}

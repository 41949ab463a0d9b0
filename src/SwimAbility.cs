/*
 * Swimming mode built on MoveAbility, switched on by entering water and off when the last water
 * object is left. The PlayerTriggerCollider reports objects to CheckItem and UncheckItem, which
 * keep waterObjects as the Water-layer objects touched. Leaving all of them adds this ability's
 * own deactivator, and arriving while flying lifts both this ability's and FlyAbility's hold.
 * While active, gravity is off and listed abilities are held off, and Move steers from the main
 * MoveAbility's input, tilting the body and driving the CharacterController or else the Rigidbody.
 * CheckButtons shows swim controls while active and otherwise shows the dive button only when
 * water is touched.
 */
using UnityEngine;
using System.Collections.Generic;


public class SwimAbility : MoveAbility {
    MoveAbility move;

    int waterLayer;

    [SerializeField]
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    List<GameObject> waterObjects;

    public float swimSpeed = 3;
    public float rotateAngles = 30;

    FlyAbility fly;

    [Header("Fly")]
    public bool activeAtStart;

    public PlayerTriggerCollider trigger;
    public GameObject diveButton;
    public GameObject controls;
    public List<Ability> abilitiesToDeactivate;

    public override void AbilityAwake() {
        base.AbilityAwake();
        // Created in AbilityAwake so CheckItem can add to it as soon as the trigger reports
        // objects.
        waterObjects = new List<GameObject>();
    }

    public override void AbilityStart()
    {
        move = GetAbility<MoveAbility>();
        // Unless activeAtStart is set, the ability holds itself off until Activate, or water
        // contact while flying, removes that hold.
        if (!activeAtStart)
            AddDeactivator(this);
        base.AbilityStart();
        trigger.itemCheckers.Add(this);

        fly = GetAbility<FlyAbility>();

        waterLayer = LayerMask.NameToLayer("Water");

    }

    protected override void OnActivate()
    {
        base.OnActivate();
        animal.useGravity = false;
        foreach (var ability in abilitiesToDeactivate)
        {
            ability.AddDeactivator(this);
        }
        animal.animator.SetInteger("moveType", -1);
        CheckButtons();
    }

    protected override void Move()
    {
        // Speed eases toward swimSpeed while swimming forward or while a multiplier above 1
        // applies, otherwise toward 0, at four times the frame time.
        currentSwimSpeed = Mathf.Lerp(currentSwimSpeed, (swimForward || (speedMultiplyer>1)) ? swimSpeed : 0 ,Time.deltaTime*4f);
        // Input y and z are swapped so the stick's forward axis becomes up and down motion;
        // forward motion then comes only from swimForward.
        Vector3 movement = new Vector3(move.moveDirection.x, move.moveDirection.z, move.moveDirection.y);
        movement.z = swimForward ? 1 : 0;
        // Horizontal motion follows the body's flattened facing, so pitch does not tilt the
        // direction of travel.
        Vector3 naturalMovement = animal.transform.forward.XZ().normalized * currentSwimSpeed * moveSpeed;        
        Vector3 flyMovement = Vector3.up * movement.y * swimSpeed;
        Vector3 groundedVelocity = (naturalMovement + flyMovement) * speedMultiplyer;
        
        animal.transform.eulerAngles += Vector3.up * movement.x * rotateSpeed * refreshTime;
        Vector3 oldEulerAngels = animal.transform.eulerAngles;
        // Angles above 180 become negative so the lerp toward the target tilt takes the short way;
        // e.g. pitch 350 becomes -10.
        if (oldEulerAngels.x > 180)
        {
            oldEulerAngels.x = oldEulerAngels.x - 360;
        }
        if (oldEulerAngels.z > 180)
        {
            oldEulerAngels.z = oldEulerAngels.z - 360;
        }
        // The target tilt is minus the input times rotateAngles on pitch and roll; full up input
        // with rotateAngles 30 aims at pitch -30.
        Vector3 newEulerAngels = Vector3.Lerp(oldEulerAngels, animal.transform.eulerAngles.Y() - Vector3.right * movement.y * rotateAngles - Vector3.forward * movement.x * rotateAngles, refreshTime * 4);
        
        animal.transform.eulerAngles = newEulerAngels;
        
        if (animal.cc != null)
        {
            animal.cc.Move(groundedVelocity * refreshTime);
        }
        else
        {
            animal.rb.velocity = groundedVelocity;
        }
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        animal.useGravity = true;
        swimForward = false;
        // Speed and the forward flag are reset so the next dive starts from rest.
        currentSwimSpeed = 0;
        foreach (var ability in abilitiesToDeactivate)
        {
            ability.RemoveDeactivator(this);
        }
        CheckButtons();
    }

    private void CheckButtons()
    {
        if (inMenu)
            return;
        if (playerAbility)
        {
            if (active)
            {
                diveButton.SetActive(false);
                controls.SetActive(true);
            }
            else
            {
                controls.SetActive(false);
                if (waterObjects.Count > 0)
                {
                    diveButton.SetActive(true);
                }
                else
                {
                    diveButton.SetActive(false);
                }
            }
        }
    }
    
    public override bool CheckItem(GameObject item)
    {
        // Returns true only for Water-layer objects.
        if (item.layer == waterLayer)
        {
            if ((fly != null) && (fly.active))
            {
                RemoveDeactivator(this);
                RemoveDeactivator(fly);
            }
            waterObjects.Add(item);
            CheckButtons();
            return true;
        }
        return false;

    }
    public override void UncheckItem(GameObject item)
    {
        if (item.layer == waterLayer)
        {
            // An object entered twice is listed twice, so the count reaches zero only after every
            // entry has a matching exit.
            waterObjects.Remove(item);
            if (waterObjects.Count == 0)
            {
                AddDeactivator(this);
            }
            CheckButtons();
        }
    }

    bool swimForward;

    public void Up(bool up)
    {
        swimForward = up;
    }

    float currentSwimSpeed;

    /// <summary>
    /// Lifts only this ability's own hold; other deactivators keep it inactive.
    /// </summary>
    public void Activate()
    {
        RemoveDeactivator(this);
    }
}

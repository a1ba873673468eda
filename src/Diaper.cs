/*
 * Toy for a diaper a pony can wear. Putting it on a baby pony while it is clean hands it to the
 * pony; any other case nudges it one unit left. Taking it off replaces it with a dirty-diaper play
 * item and destroys this one.
 */
using Ponies.Appearance;
using Assets.Scripts.Items;
using UnityEngine;

public class Diaper : Toy 
{
    public bool IsDirty { get; set; }

    public Sprite DirtySprite;

    SpriteRenderer spriteRenderer;
    public GameObject DiaperDirty;

    /// <summary>
    /// Set for a diaper that is already worn; its Rigidbody2D is then not simulated, so physics
    /// leaves it alone.
    /// </summary>
    public bool OnPony = false;

    protected override void Awake()
    {
        base.Awake();
        spriteRenderer = GetComponent<SpriteRenderer>();
        IsDirty = false;
    }

    public void MakeDirty()
    {
        IsDirty = true;
        spriteRenderer.sprite = DirtySprite;
    }

    public override void Start()
    {
        base.Start();
        if (OnPony)
            rigidBody.simulated = false;
    }

    public override void Activate()
    {
        pony.PutDiaper(this);        
    }

    public void PutOn()
    {
        // pony is the inherited reference; when none is set, nothing happens.
        if (this.pony != null)
        {
            if (this.pony.ponyData.age == Ponies.Age.Baby && !IsDirty)
            {
                this.Activate();
            }
            else
                ShiftLeft();
        }
    }

    public void PutOff()
    {
        // The dirty copy appears one unit left of this diaper on the play layer's z. It is
        // registered with and parented under PlayItemsManager, and then this diaper is destroyed.
        Vector3 dirtyDiaperPos = this.transform.position;
        dirtyDiaperPos.z = Ponies.PonyConstants.PlayLayerZ;
        dirtyDiaperPos.x -= 1f;
        GameObject dirtyDiaper = Instantiate(DiaperDirty, dirtyDiaperPos, Quaternion.identity);

        PlayItemsManager.Instance.AddPlayItem(dirtyDiaper.GetComponent<PlayItem>());

        dirtyDiaper.transform.parent = PlayItemsManager.Instance.transform;

        Destroy(this.gameObject);
    }

    public Rigidbody2D GetRigidbody2D
    {
        get { return this.rigidBody; }
    }

    public void ShiftLeft()
    {
        Vector3 position = this.transform.position;
        position.x -= 1f;
        this.transform.position = position;       
    }

    public void AddHygiene()
    {
        if (this.pony != null)
        {
            // Adds 5 to the pony's hygiene, and only when a pony is set.
            pony.AddProperty(this.pony.ponyData.Hygiene, 5);
        }
    }
}

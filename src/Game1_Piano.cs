/*
 * Makes one on-screen piano key react to TouchScript's touch events, subscribed in OnEnable and
 * removed in OnDisable. A touch that begins or moves inside the key's collider while it is not
 * pressed plays the clip, shows the note sprite on pantalla, fires both particle systems in the
 * key's colour and dims the key, and fingerID records that finger. The key is released when that
 * finger slides out, or when any touch ends inside it.
 */
using UnityEngine;
using UnityEngine.UI;


public class Game1_Piano : MonoBehaviour {
	public int numTecla;

	AudioSource source;

	BoxCollider2D teclaCollider;
	public AudioClip teclaSound;
	bool teclaIsTouched;
	Image teclaSprite;
	public ParticleSystem partycleLeft;
	public ParticleSystem partycleRight;
	public Color color;
	public GameObject nota, pantalla;

	/// <summary>
	/// -1 means no finger holds the key; soltarTecla puts it back to -1.
	/// </summary>
	int fingerID = -1;

	#region Unity events

	void Awake()
	{
		this.source = GetComponent<AudioSource>();
	}

	void Start () {
		this.teclaCollider = GetComponent<BoxCollider2D> ();
		this.teclaSprite = GetComponent<Image> ();
		this.teclaIsTouched = false;

		// Collider width follows the key's laid-out rect width; the height is fixed at 290.
		this.teclaCollider.size = new Vector2 (gameObject.GetComponent<RectTransform> ().rect.width, 290);
	}
	#endregion

	#region Events
	void OnEnable()
	{
		TouchScript.OnTouchBegin += OnTouchBegin;
		TouchScript.OnTouchMove += OnTouchMove;
		TouchScript.OnTouchEnd += OnTouchEnd;
	}

	void OnDisable()
	{
		TouchScript.OnTouchBegin -= OnTouchBegin;
		TouchScript.OnTouchMove -= OnTouchMove;
		TouchScript.OnTouchEnd -= OnTouchEnd;
	}
    #endregion

    void playSound() {
		source.PlayOneShot (teclaSound);
		// Blocks further presses until soltarTecla clears it.
		this.teclaIsTouched = true;
		this.pantalla.SetActive (true);
		this.pantalla.GetComponent<Image> ().sprite = this.nota.GetComponent<SpriteRenderer> ().sprite;
		this.partycleLeft.startColor = this.color;
		this.partycleRight.startColor = this.color;
		this.partycleLeft.Play ();
		this.partycleRight.Play ();

		Color c = this.teclaSprite.color;
		c.a = 0.2f;
		this.teclaSprite.color = c;
	}

	void soltarTecla() {
		this.teclaIsTouched = false;

		Color c = this.teclaSprite.color;
		c.a = 1f;
		this.teclaSprite.color = c;

		this.fingerID = -1;
	}


	void OnTouchBegin(object[] evt) {
        // evt carries the position at index 0 and the finger ID at index 1; any other types make
        // these casts throw.
        Vector2 pos = (Vector2)evt[0];
        int LocalFingerID = (int)evt[1];

        if ( this.teclaCollider.bounds.Contains (pos) && !this.teclaIsTouched ) {
			playSound ();
			this.fingerID = LocalFingerID;
		}
	}

    void OnTouchMove(object[] evt) {
        Vector2 pos = (Vector2)evt[0];
        int LocalFingerID = (int)evt[1];

        if (this.teclaCollider.bounds.Contains(pos) && !this.teclaIsTouched)
        {
            playSound();
            this.fingerID = LocalFingerID;
        }
        else if ( !this.teclaCollider.bounds.Contains(pos) && this.fingerID == LocalFingerID) {
            soltarTecla();
        }
    }

    void OnTouchEnd(object[] evt) {
        Vector2 pos = (Vector2)evt[0];
        if ( this.teclaCollider.bounds.Contains(pos) )
        {
            soltarTecla();
        }

    }
}

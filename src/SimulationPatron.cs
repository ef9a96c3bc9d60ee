/*
 * One simulated customer. It walks to an ordering spot, waits, may buy a burger, and then walks
 * out and destroys itself. State goes Uninitialized, Entering, Ordering, Leaving, and Initialize
 * must be called before it moves. The purchase price and the destruction are reported through
 * callbacks supplied by the runner.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace burger {

	public class SimulationPatron : MonoBehaviour {
		
		private enum State {
			Uninitialized,
			Entering, Ordering, Leaving
		}
		/// <summary>
		/// While uninitialized, Update returns at once, so a freshly created patron stands still.
		/// </summary>
		private State myState = State.Uninitialized;
		
		private int burgerIndexToPurchase;

		public const float walkSpeed_c = 10f;

		private Callbacks.VDouble onBurgerPurchase;
		private Callbacks.Void onDestroyed;
		
		[SerializeField]
		[Tooltip("Position to be at when ordering. X is taken from Initialize.")]
		private Vector2 orderingPosition = Vector2.zero;
		[SerializeField]
		[Tooltip("Position to target when leaving.")]
		private Vector2 leavingPosition = Vector2.zero;

		[SerializeField]
		private RawImage burgerOutput = null;

		[SerializeField]
		private Image sprite = null;
		[SerializeField]
		private Sprite sprite1 = null, sprite2 = null;

		private float spriteTimer = 0f;
		private bool isSprite1 = true;
		
		public void Initialize(int burgerIndexToPurchase, float posX, float posY, Callbacks.VDouble onBurgerPurchase, Callbacks.Void onDestroyed) {
			this.burgerIndexToPurchase = burgerIndexToPurchase;
			transform.position = new Vector2(posX, posY);
			// The patron orders at its own x. Patrons starting left of zero order 0.5 higher: posX
			// -2 gives y + 0.5, and posX 2 leaves y unchanged.
			orderingPosition = new Vector2(posX, orderingPosition.y + (posX < 0 ? .5f : 0f));
			myState = State.Entering;
			this.onBurgerPurchase = onBurgerPurchase;
			this.onDestroyed = onDestroyed;
		}

		public void Update() {
			if (myState == State.Uninitialized) {
				return;
			}
			
			Vector3 target = myState == State.Leaving ? leavingPosition : (myState == State.Ordering || myState == State.Entering ? orderingPosition : Vector2.zero);
			// The step is capped at the remaining distance, so the patron lands exactly on the
			// target and the equality check below can succeed.
			float walkDist = Mathf.Min(walkSpeed_c * Time.deltaTime, (target - transform.position).magnitude);
			Vector2 nextPosition = transform.position + (target - transform.position).normalized * walkDist;
			transform.position = nextPosition;

			if (transform.position == target) {
				if (myState == State.Entering) {
					myState = State.Ordering;
					// The state changes before the coroutine starts, so the wait begins only once.
					StartCoroutine(WaitWhileOrdering());
				} else if (myState == State.Leaving) {
					Destroy(gameObject);
					// Destroy takes effect at the end of the frame, so the callback still runs
					// here.
					onDestroyed();
				}
			}
			// Two sprites alternate every 0.3 seconds as a walk cycle, and the cycle pauses while
			// ordering.
			if (myState != State.Ordering) {
				spriteTimer += Time.deltaTime;
				float spriteTime = .3f;
				if (spriteTimer > spriteTime) {
					spriteTimer -= spriteTime;
					sprite.sprite = isSprite1 ? sprite2 : sprite1;
					isSprite1 = !isSprite1;
				}
			}
			
		}

		private IEnumerator WaitWhileOrdering() {
			yield return new WaitForSeconds(Random.Range(.4f, .7f));
			myState = State.Leaving;
			// An index of -1 means nothing suited this patron, so it leaves without paying or
			// showing a burger.
			if (burgerIndexToPurchase >= 0) {
				onBurgerPurchase(Save.Instance.Burgers[burgerIndexToPurchase].Price);
				burgerOutput.gameObject.SetActive(true);
				burgerOutput.texture = Save.Instance.Burgers[burgerIndexToPurchase].Image;
				// The burger image's y scale follows its texture height in steps of 16 pixels: 32
				// pixels gives a scale of 2.
				burgerOutput.transform.localScale = new Vector3(1, burgerOutput.texture.height / 16f);
			}
			// Flipping the x scale turns the patron around to walk out.
			transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}
	}

}

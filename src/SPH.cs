/*
 * Runs a smoothed-particle fluid that is emitted from a moving ball and drawn as particles plus a
 * trail line. Start loads the sizes, density, gravity, drag and count from Setparam. After that,
 * Update adds one particle per frame until the count is reached. Each frame then computes density
 * and pressure, integrates forces, resolves collisions against planes tagged SPHCollider, and
 * copies the positions to the particle objects and the line. Particles are destroyed when they
 * fall below y = -20, or oldest-first once the trail grows past trimLength.
 */
using UnityEngine;
public class SPH : MonoBehaviour
{

	[SerializeField]
	private int amount = 250;
	/// <summary>
	/// Stiffness turning density above or below rest density into pressure.
	/// </summary>
	private const float gas = 2000.0f;
	private int trailLength;
	private int trimmed;
	[SerializeField]
	public float[] scaleFactors = new float[3];

	/// <summary>
	/// Fixed integration step for every Update, independent of real frame time.
	/// </summary>
	private const float deltat = 0.0008f;
	/// <summary>
	/// Applied to the velocity along the collider normal: the negative sign reflects it and halves
	/// it, e.g. 4 into the plane becomes -2.
	/// </summary>
	private const float BOUND_DAMPING = -0.5f;
	private static readonly Vector3 g = new Vector3(0.0f, -9.81f, 0.0f);

	[SerializeField]
	private GameObject paintParticle;

	[SerializeField]
	private int parameterID;

	[SerializeField]
	private SPHParameters[] parameters;

	[System.Serializable]
	private struct SPHParameters
	{
		public GameObject ball;
		/// <summary>
		/// Indexed by parameterID; SmoothingRadiusSquared must equal SmoothingRadius squared,
		/// because the density test uses the square while the force test uses the plain radius.
		/// </summary>
		public float ParticleRadius, SmoothingRadius, SmoothingRadiusSquared, restDensity, gravityMult, particleMass, particleViscosity, particleDrag;
	}
	[SerializeField]
	public float v0Boost;

	private SPHParticle[] particles;

	private int counter;
	public LineRenderer line;
	[SerializeField]
	public string colorn;


	/// <summary>
	/// Stored by value in an array, so updates must go through particles[i]; a local copy would not
	/// change the array.
	/// </summary>
	private struct SPHParticle
	{
		public Vector3 position;
		public Vector3 velocity;
		public Vector3 forcePhysic;
		public Vector3 forceHeading;
		public float density;
		public float pressure;
		public int parameterID;
		public GameObject instance;

		public void Init(Vector3 position, int parameterID, GameObject instance, Vector3 v0, float v0Boost)
		{
			this.instance = instance;
			this.position = position;
			velocity = (v0)*v0Boost;
			this.parameterID = parameterID;
			forcePhysic = Vector3.zero;
			forceHeading = Vector3.zero;
			density = 0f;
			pressure = 0f;
		}
	}

	/// <summary>
	/// Treats the collider as a rectangle: centre, in-plane axes from the transform, and half
	/// extents from its x and y scale.
	/// </summary>
	private struct SPHCollider
	{
		public Vector3 position, right, up;
		public Vector2 scale;

		public void Init(Transform t)
		{
			position = t.position;
			right = t.right;
			up = t.up;
			scale = new Vector2(t.lossyScale.x / 2f, t.lossyScale.y / 2f);
		}
	}


	void Start()
	{
		// Each tagged spawner gets its colour name here, so this object's colorn below is set only
		// if it has one of these tags or an earlier Start set it.
		GameObject.FindGameObjectWithTag("1stSpawn").GetComponent<SPH>().colorn = Setparam.colorName1 ;
		GameObject.FindGameObjectWithTag("2ndSpawn").GetComponent<SPH>().colorn = Setparam.colorName2 ;
		Debug.Log(colorn);
		changelineColor(colorn);
		amount = Setparam.amount;
		// Fixed capacity; counter stops at amount, so spawning never passes the end.
		particles = new SPHParticle[amount];
		parameters[parameterID].ParticleRadius = Setparam.Radius;
		parameters[parameterID].SmoothingRadius = Setparam.SRadius;
		parameters[parameterID].SmoothingRadiusSquared = Setparam.SRadius * Setparam.SRadius;
		parameters[parameterID].gravityMult = Setparam.GravityValue;
		// Mass and viscosity are fixed here rather than read from Setparam.
		parameters[parameterID].particleMass = 40.0f;
		parameters[parameterID].restDensity = Setparam.RestDensityValue;
		parameters[parameterID].particleViscosity = 0.1f;
		// Only the exact text "high" selects the shorter trail; amount / 4 divides integers before
		// widening, so 250 gives 62, while amount / 2.5f gives 100.
		if (Setparam.viscosityMode == "high")
		{
			// trimLength is the trail length above which the oldest particles begin to be removed;
			// example with amount 250: 62.5 for high, 100 otherwise.
			trimLength = amount / 4;
		}
		else
		{
			trimLength = amount / 2.5f;
		}
		parameters[parameterID].particleDrag = Setparam.DragValue;
		v0Boost = Setparam.initialBoost;
		// Average of the first two initial angles, added to v0Boost at each spawn.
		angleBoost = (Setparam.InitialAngle1 + Setparam.InitialAngle2) / 2f;
		this.line = this.line.GetComponent<LineRenderer>();
		this.line.useWorldSpace = true;
		// positionCount is reset to 1 right after; ChangePosition sets it to the points it draws.
		this.line.positionCount = amount;
		this.line.widthMultiplier = 0.8f;
		this.line.positionCount = 1;
		// Spawn clones this object, so the clones inherit this renderer state.
		paintParticle.GetComponent<MeshRenderer>().enabled = Setparam.mesh;
	}

	// Update is called once per frame
	void Update()
	{

		// Emission is one particle per frame, so a full release takes amount frames.
		if (counter < amount)
		{
			Spawn();
			counter += 1;
		}
		// Order matters: forces read the densities and pressures computed first, collisions then
		// correct the integrated positions, and ChangePosition shows the result.
		CalculatePressure();
		CalculateForces();
		ComputeColliders();
		ChangePosition();
	}


	private float angleBoost;
	private float trimLength;

	private void Spawn()
	{
		float ballX = parameters[parameterID].ball.transform.position.x;
		float ballY = parameters[parameterID].ball.transform.position.y;
		float ballZ = parameters[parameterID].ball.transform.position.z;

		GameObject paint = Instantiate(paintParticle);
		paint.transform.localScale = Vector3.one * parameters[parameterID].ParticleRadius;
		paint.transform.position = new Vector3(ballX, ballY, ballZ);
		paint.name = "char" + counter.ToString();

		// Launch velocity is the ball's world position scaled per axis; e.g. ball at (2, -3, 0),
		// scaleFactors (1, 0, 1) and total boost 3 give (6, 0, 0).
		Vector3 launchVelocity = parameters[parameterID].ball.transform.position;
		launchVelocity.x *= scaleFactors[0];
		launchVelocity.y *= scaleFactors[1];
		launchVelocity.z *= scaleFactors[2];
		particles[counter].Init(new Vector3(ballX, ballY, ballZ), parameterID, paint, launchVelocity, v0Boost + angleBoost);
	}
	private void ChangePosition()
	{
		int drawn = 0;
		// Once the trail is longer than trimLength, each frame removes one more particle from the front;
		// destroyed slots are skipped afterwards.
		if (trailLength > trimLength && trimmed < counter)
		{

			trimmed += 1;
			for (int i = 0; i < trimmed; i++)
			{
				Destroy(particles[i].instance);
			}

		}
		// Only particles from trimmed onward are shown, and destroyed ones are skipped, so the
		// drawn points close up over gaps.
		for (int i = trimmed; i < counter; i++)
		{
			if (particles[i].instance != null)
			{
				// Once destroyed, instance compares equal to null and every loop skips that slot.
				if (particles[i].instance.transform.position.y < -20.0f)
				{
					Destroy(particles[i].instance);
				}
				else
				{
					particles[i].instance.transform.position = particles[i].position;
					// Grows the line one point at a time as more live particles are found.
					if (this.line.positionCount <= drawn)
					{
						this.line.positionCount += 1;
					}
					this.line.SetPosition(drawn, particles[i].position);
					drawn += 1;
				}

			}
		}
		// Drops points left over from a frame that drew more particles.
		this.line.positionCount = drawn;
		// trailLength holds how many points the trail drew this frame, for the trim test on the next
		// frame.
		trailLength = drawn;
	}

	/// <summary>
	/// Measures the distance from the particle to the collider plane along the normal right x up,
	/// minus half the radius; it hits when that is negative and the particle projects inside both
	/// half extents.
	/// </summary>
	private static bool Collide(SPHCollider collider, Vector3 position, float radius, out Vector3 penetrationNormal, out Vector3 penetrationPosition, out float penetrationLength)
	{
		Vector3 diff = collider.position - position;
		penetrationNormal = Vector3.Cross(collider.right, collider.up);
		penetrationLength = Mathf.Abs(Vector3.Dot(diff, penetrationNormal)) - radius / 2f;
		// Since diff = collider.position - position, this equals the particle's own position.
		penetrationPosition = collider.position - diff;
		return penetrationLength < 0f && Mathf.Abs(Vector3.Dot(diff, collider.right)) < collider.scale.x && Mathf.Abs(Vector3.Dot(diff, collider.up)) < collider.scale.y;
	}

	private static Vector3 DampVelocity(SPHCollider collider, Vector3 velocity, Vector3 penetrationNormal, float drag)
	{
		// Splits the velocity over the collider's normal and in-plane axes; the normal part is
		// scaled by BOUND_DAMPING and the in-plane parts by drag, which the caller passes as 1 -
		// particleDrag.
		Vector3 damped = Vector3.Dot(velocity, penetrationNormal) * penetrationNormal * BOUND_DAMPING +
			Vector3.Dot(velocity, collider.right) * collider.right * drag + Vector3.Dot(velocity, collider.up) * collider.up * drag;
		// Re-expresses the result in world axes and quarters the world y component.
		damped = Vector3.Dot(damped, Vector3.forward) * Vector3.forward + Vector3.Dot(damped, Vector3.right) * Vector3.right + Vector3.Dot(damped, Vector3.up) * Vector3.up * 0.25f;
		return damped;
	}

	private void ComputeColliders()
	{
		// Found by tag every frame, so colliders that move or are added are picked up.
		GameObject[] cols = GameObject.FindGameObjectsWithTag("SPHCollider");
		SPHCollider[] colliders = new SPHCollider[cols.Length];

		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].Init(cols[i].transform);
		}

		for (int i = 0; i < counter; i++)
		{
			if (particles[i].instance == null)
			{
				continue;
			}
			for (int j = 0; j < colliders.Length; j++)

			{
				if (Collide(colliders[j], particles[i].position, parameters[particles[i].parameterID].ParticleRadius, out Vector3 penetrationNormal, out Vector3 penetrationPosition, out float penetrationLength))
				{
					particles[i].velocity = DampVelocity(colliders[j], particles[i].velocity, penetrationNormal, 1f - parameters[particles[i].parameterID].particleDrag);
					// Pushes the particle by the overlap along the negative normal.
					particles[i].position = penetrationPosition - penetrationNormal * Mathf.Abs(penetrationLength);
				}
			}
		}
	}

	/// <summary>
	/// Sums a Poly6 kernel density over neighbours inside the smoothing radius, including the
	/// particle itself at distance 0. The pressure is negative below rest density.
	/// </summary>
	private void CalculatePressure()
	{
		float wPoly6;
		for (int i = 0; i < counter; ++i)
		{
			if (particles[i].instance == null)
			{
				continue;
			}
			particles[i].density = 0.0f;
			for (int j = 0; j < counter; ++j)
			{
				Vector3 diff = particles[j].position - particles[i].position;
				float distSqr = diff.sqrMagnitude;

				if (particles[j].instance != null && distSqr < parameters[particles[i].parameterID].SmoothingRadiusSquared)
				{
					wPoly6 = parameters[particles[i].parameterID].particleMass * (315f / (64f * Mathf.PI *
						Mathf.Pow(parameters[particles[i].parameterID].SmoothingRadius, 9f)));
					particles[i].density += wPoly6 * Mathf.Pow(parameters[particles[i].parameterID].SmoothingRadiusSquared - distSqr, 3f);
				}
			}

			particles[i].pressure = gas * (particles[i].density -
				parameters[particles[i].parameterID].restDensity);
		}
	}

	/// <summary>
	/// Adds spiky-kernel pressure, viscosity and gravity, then steps velocity before position with
	/// the new velocity; each term uses particle i's parameters. Particles update in index order,
	/// so later particles see earlier ones already moved.
	/// </summary>
	private void CalculateForces()
	{
		for (int i = 0; i < counter; ++i)
		{
			if (particles[i].instance == null)
			{
				continue;
			}
			Vector3 forcePressure = Vector3.zero;
			Vector3 forceViscosity = Vector3.zero;
			Vector3 forceGravity;
			for (int j = 0; j < counter; ++j)
			{
				if (i == j || particles[j].instance == null)
				{
					continue;
				}
				Vector3 diff = particles[j].position - particles[i].position;
				// For coincident distinct particles diff.normalized is zero, so they push no
				// pressure force.
				float distance = Mathf.Sqrt(diff.sqrMagnitude);
				if (distance < parameters[particles[i].parameterID].SmoothingRadius)
				{
					forcePressure += -diff.normalized * parameters[particles[i].parameterID].particleMass *
						(particles[i].pressure + particles[j].pressure) / (2f * particles[j].density) *
						((-45f) / (Mathf.PI * Mathf.Pow(parameters[particles[i].parameterID].SmoothingRadius, 6f))) * Mathf.Pow(parameters[particles[i].parameterID].SmoothingRadius - distance, 2f);

					forceViscosity += parameters[particles[i].parameterID].particleViscosity
                        * parameters[particles[i].parameterID].particleMass * (particles[j].velocity - particles[i].velocity) / particles[j].density *
                        (45f / (Mathf.PI * Mathf.Pow(parameters[particles[i].parameterID].SmoothingRadius, 6f))) * (parameters[particles[i].parameterID].SmoothingRadius - distance);
				}
			}
			// Scaled by density so that dividing by density below leaves an acceleration of g
			// times gravityMult, e.g. -49.05 for a multiplier of 5.
			forceGravity = (g) * particles[i].density * parameters[particles[i].parameterID].gravityMult;
			particles[i].forcePhysic = forcePressure + forceViscosity + forceGravity;
			particles[i].velocity += deltat * particles[i].forcePhysic / particles[i].density;
			particles[i].position += deltat * particles[i].velocity ;

		}
	}
	/// <summary>
	/// Changes shared materials, so every renderer using them changes colour too; names outside the
	/// six listed leave the colours unchanged.
	/// </summary>
	public void changelineColor(string s)
	{
		if (string.Equals(s, "red"))
		{
			paintParticle.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_Color", Color.red);
			this.line.GetComponent<LineRenderer>().sharedMaterial.SetColor("_Color", Color.red);

		}
		else if (string.Equals(s, "black"))
		{
			paintParticle.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_Color", Color.black);
			this.line.GetComponent<LineRenderer>().sharedMaterial.SetColor("_Color", Color.black);
		}
		else if (string.Equals(s, "blue"))
		{
			paintParticle.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_Color", Color.blue);
			this.line.GetComponent<LineRenderer>().sharedMaterial.SetColor("_Color", Color.blue);
		}
		else if (string.Equals(s, "green"))
		{
			paintParticle.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_Color", Color.green);
			this.line.GetComponent<LineRenderer>().sharedMaterial.SetColor("_Color", Color.green);
		}
		else if (string.Equals(s, "white"))
		{
			paintParticle.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_Color", Color.white);
			this.line.GetComponent<LineRenderer>().sharedMaterial.SetColor("_Color", Color.white);
		}
		else if (string.Equals(s, "magenta"))
		{
			paintParticle.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_Color", Color.magenta);
			this.line.GetComponent<LineRenderer>().sharedMaterial.SetColor("_Color", Color.magenta);
		}

	}
}

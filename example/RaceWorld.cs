// Host, level 1: the race world under StageHandler (what a Unity scene and its prefabs held): the levels configurator,
// the elements generator with its 17 prefabs, the racer prefabs with their missiles and ragdoll, the three cup environments,
// the countdown text under the UI camera, the finish box and the generation point riding ahead on the game "Camera".
// Prefab templates stay active (TYPE_1/2 missiles excepted) under an inactive holder so they never tick; their clones come out active.
using System;
using UnityEngine;

/// <summary>
/// Build runs once per level-1 build from Host.BuildGame; holder and fx are replaced on each call.
/// </summary>
public static class RaceWorld
{
	/// <summary>
	/// The inactive parent of every template, so templates never tick; their clones are made
	/// elsewhere.
	/// </summary>
	static Transform holder;
	/// <summary>
	/// One destroy-effect template, shared by all elements and both players.
	/// </summary>
	static Transform fx;

	/// <summary>
	/// Sets one bit per layer; layers 8 and 9 give 256 | 512 = 768, and a repeated layer changes
	/// nothing.
	/// </summary>
	static int Mask(params int[] layers) {
		int m = 0;
		foreach (int l in layers) m |= 1 << l;
		return m;
	}

	/// <summary>
	/// A box size other than zero requires BoxCollider among the components; zero leaves any
	/// collider at its own size.
	/// </summary>
	static GameObject Make(string name, Transform parent, int layer, Vector3 box, params Type[] components) {
		GameObject go = Host.Make(name, parent, components);
		go.layer = layer;
		if (box != Vector3.zero) go.GetComponent<BoxCollider>().size = box;
		return go;
	}

	/// <summary>
	/// The order matters: holder and fx must exist before Elements and Racers, and "Camera-UI" and
	/// "Camera" must already be built by Host.
	/// </summary>
	public static void Build(StageHandler stage) {
		Transform root = stage.transform;
		holder = Host.Make("prefabs", root).transform;
		holder.gameObject.SetActive(false);
		fx = Host.Make("destroy01FXPrefab", holder, typeof(ParticleSystem)).transform;
		Host.Make("levelsConfigurator", root, typeof(LevelsConfigurator));
		Elements(Host.Make("elementsGenerator", root, typeof(ElementsGenerator)).GetComponent<ElementsGenerator>());
		Racers();
		Environments(root);

		GameObject cd = Host.Make("countdownText", Host.Find("Camera-UI").transform);
		cd.SetActive(false);
		cd.transform.localPosition = new Vector3(0, 0.1f, 1);
		// The component is added while the countdown is inactive, so its fields are set before its
		// Awake. Wire, rooted at cd, fills only what its children can supply.
		Simple2TextHandler s2 = cd.AddComponent<Simple2TextHandler>();
		s2.countdownMessages = new string[] { "1", "2", "3" };
		s2.textMsg01Transform = Host.Make("textMsg01", cd.transform, typeof(TextMesh), typeof(MeshRenderer)).transform;
		s2.textMsg02Transform = Host.Make("textMsg02", cd.transform, typeof(TextMesh), typeof(MeshRenderer)).transform;
		s2.textMsg01Transform.gameObject.SetActive(false);
		s2.textMsg02Transform.gameObject.SetActive(false);
		Host.Wire(s2, cd.transform);
		cd.SetActive(true);

		// A trigger 30×20×2 units on the FINISH_BOX layer.
		Make("finishBox", root, StageHandler.FINISH_BOX, new Vector3(30, 20, 2), typeof(BoxCollider)).GetComponent<BoxCollider>().isTrigger = true;
		Transform cam = Host.Find("Camera").transform;
		// As a child of the game camera, the point moves with it, starting 150 units down -z in
		// world space.
		Host.Make("genPoint", cam).transform.position = cam.position + new Vector3(0, 0, -150);
		// The stage is wired last, by global name, so every named object built above is there to
		// be found.
		Host.Wire(stage);
		// the project's layer collision matrix: coins meet only the player's layer (his body and magnet)
		for (int l = 0; l < 32; l++) if (l != StageHandler.PLAYER) Physics.IgnoreLayerCollision(l, StageHandler.BONUS_COIN);
	}

	// ElementHandler prefabs (type, layer, height the generator copies) and bonus prefabs (root toggled by the pool, BonusHandler child)
	static void Elements(ElementsGenerator eg) {
		// Parallel to types: the palm and palmSea pair, and the rock01 and rock01Sea pair, share a
		// type.
		string[] names = { "bigFacePrefab", "rampPrefab", "palmPrefab", "palmSeaPrefab", "pinePrefab", "rock01Prefab", "rock01SeaPrefab", "rock02Prefab", "pillar01Prefab", "pillar02Prefab" };
		int[] types = { ElementHandler.TYPE_BIGFACE, ElementHandler.TYPE_RAMP, ElementHandler.TYPE_OBSTACLE_PALM, ElementHandler.TYPE_OBSTACLE_PALM, ElementHandler.TYPE_OBSTACLE_PINE,
			ElementHandler.TYPE_OBSTACLE_ROCK01, ElementHandler.TYPE_OBSTACLE_ROCK01, ElementHandler.TYPE_OBSTACLE_ROCK02, ElementHandler.TYPE_OBSTACLE_PILLAR01, ElementHandler.TYPE_OBSTACLE_PILLAR02 };
		for (int i = 0; i < names.Length; i++) {
			bool ramp = types[i] == ElementHandler.TYPE_RAMP;
			// Index 0 goes on the BIGFACE layer, ramps on RAMP and the rest on OBSTACLE; ramps get
			// a 4×3×9 box, the others 2×3×2.
			GameObject go = Make(names[i], holder, i == 0 ? StageHandler.BIGFACE : ramp ? StageHandler.RAMP : StageHandler.OBSTACLE,
				ramp ? new Vector3(4, 3, 9) : new Vector3(2, 3, 2), typeof(MeshRenderer), typeof(BoxCollider), typeof(ElementHandler));
			go.transform.position = new Vector3(0, 2, 0);
			ElementHandler eh = go.GetComponent<ElementHandler>();
			eh.type = types[i];
			eh.objectRenderer = go.GetComponent<MeshRenderer>();
			// Ramps get two copies of the renderer's material in place of the single one.
			if (ramp) eh.objectRenderer.materials = new Material[] { new Material(eh.objectRenderer.material), new Material(eh.objectRenderer.material) };
			eh.destroy01FXPrefab = fx;
		}
		// Seven bonuses: 0–4 coins, 5 the star, 6 the box. Each is a named root with a "bonus"
		// child holding the trigger and the handler, so i=2 gives bonusCoin03Prefab tagged
		// COIN_03.
		for (int i = 0; i < 7; i++) {
			Transform b = Host.Make(i < 5 ? "bonusCoin0" + (i + 1) + "Prefab" : i == 5 ? "bonusStarPrefab" : "bonusBoxPrefab", holder).transform;
			b.position = new Vector3(0, 2, 0);
			GameObject go = Make("bonus", b, i < 5 ? StageHandler.BONUS_COIN : i == 5 ? StageHandler.BONUS_STAR : StageHandler.BONUS_BOX,
				new Vector3(1.5f, 1.5f, 1.5f), typeof(MeshRenderer), typeof(BoxCollider), typeof(BonusHandler));
			go.GetComponent<BoxCollider>().isTrigger = true;
			BonusHandler bh = go.GetComponent<BonusHandler>();
			bh.bonusType = i < 5 ? BonusHandler.TYPE_COIN : i == 5 ? BonusHandler.TYPE_STAR : BonusHandler.TYPE_BOX;
			bh.layerMask = Mask(StageHandler.PLAYER);
			if (i < 5) go.tag = new string[] { StageHandler.COIN_01, StageHandler.COIN_02, StageHandler.COIN_03, StageHandler.COIN_04, StageHandler.COIN_05 }[i];
			if (i == 6) {
				Host.Make("part01", b, typeof(MeshRenderer));
				Host.Make("part02", b, typeof(MeshRenderer));
			}
		}
		// Resolves the generator's fields by name among the templates under holder built so far.
		Host.Wire(eg, holder);
	}

	// player prefabs (Fox, Sheena), their shared missiles and ragdoll; the opponent prefabs (Fox, Sheena, 5 droids)
	static void Racers() {
		// TYPE_1/2 return the handler object itself; TYPE_3/4 return the wrapper around it.
		Transform[] missiles = { Missile("missleType1Prefab", ShootHandler.TYPE_1), Missile("missleType2Prefab", ShootHandler.TYPE_2),
			Missile("missleType3Prefab", ShootHandler.TYPE_3), Missile("missleType4Prefab", ShootHandler.TYPE_4) };
		GameObject rd = Host.Make("ragdollPrefab", holder, typeof(RagdollHandler));
		Host.Make("ragdollRootRigidbody", rd.transform, typeof(Rigidbody));
		rd.GetComponent<RagdollHandler>().type = RagdollHandler.TYPE_PLAYER;
		// The ragdoll is wired only within its own object, finding its root rigidbody there.
		Host.Wire(rd.GetComponent<RagdollHandler>(), rd.transform);
		// Both players share the same missile and ragdoll templates.
		Player("playerFoxPrefab", RacerHandler.FOX_ROCK, missiles, rd.transform);
		Player("playerSheenaPrefab", RacerHandler.SHEENA_PUNK, missiles, rd.transform);

		// The "[i]" names let a droidPrefabs array field be filled with five elements by global
		// lookup.
		string[] names = { "opponentFoxPrefab", "opponentSheenaPrefab", "droidPrefabs[0]", "droidPrefabs[1]", "droidPrefabs[2]", "droidPrefabs[3]", "droidPrefabs[4]" };
		int[] ids = { RacerHandler.FOX_ROCK, RacerHandler.SHEENA_PUNK, RacerHandler.DROID_01, RacerHandler.DROID_02, RacerHandler.DROID_03, RacerHandler.DROID_04, RacerHandler.DROID_05 };
		string[] bounds = { "b0", "b01", "b1", "b2", "b3", "b4", "b5", "b6", "b7", "b8", "b9", "b10", "b11" };
		for (int i = 0; i < names.Length; i++) {
			GameObject go = Make(names[i], holder, StageHandler.OPPONENT, new Vector3(1.5f, 1, 3), typeof(BoxCollider), typeof(Rigidbody), typeof(AudioSource), typeof(EnemyHandler), typeof(RacerHandler));
			Transform t = go.transform;
			Parts(t);
			Host.Make("shadowTransform", t, typeof(MeshRenderer));
			Host.Make("timeSlowGO", t, typeof(MeshRenderer)).SetActive(false);
			// lane probes ahead, b0 (racer's far left, local +x) to b11 (far right); raced with yaw 180
			for (int j = 0; j < bounds.Length; j++) {
				GameObject b = Make(bounds[j] + "Script", t, 0, new Vector3(1, 2, 1), typeof(BoxCollider), typeof(PathBoundingHandler));
				// x = 6 - j spaces the probes one unit apart: b0 at 6, b01 at 5, b1 at 4, down to
				// b11 at -6. All sit 10 units ahead and are stretched 10 in z.
				b.transform.localPosition = new Vector3(6 - j, 0, 10);
				b.transform.localScale = new Vector3(1, 1, 10);
				b.GetComponent<BoxCollider>().isTrigger = true;
				b.GetComponent<PathBoundingHandler>().characterTransform = t;
			}
			EnemyHandler eh = go.GetComponent<EnemyHandler>();
			eh.layerMask = Mask(StageHandler.PLAYER, StageHandler.OPPONENT, StageHandler.OBSTACLE, StageHandler.GUARD_RAIL, StageHandler.BIGFACE, StageHandler.RAMP);
			// The enemy's remaining fields are found by name within this racer only.
			Host.Wire(eh, t);
			RacerHandler rh = go.GetComponent<RacerHandler>();
			rh.racerId = ids[i];
			rh.enemyScript = eh;
		}
	}

	// character, reactor particles and hit particles shared by player and opponent prefabs
	static void Parts(Transform t) {
		Host.Make("characterTransform", t);
		Transform p = Host.Make("particlesTransform", t).transform;
		Host.Make("reactorParticles1", p, typeof(ParticleSystem));
		Host.Make("reactorParticles2", p, typeof(ParticleSystem));
		Host.Make("hitFxParticles", t, typeof(ParticleSystem));
	}

	static void Player(string name, int racerId, Transform[] missiles, Transform ragdoll) {
		// The player's box is a trigger, unlike the opponents' solid box.
		GameObject go = Make(name, holder, StageHandler.PLAYER, new Vector3(1.5f, 1, 3), typeof(BoxCollider), typeof(Rigidbody), typeof(AudioSource), typeof(PlayerHandler), typeof(RacerHandler));
		go.GetComponent<BoxCollider>().isTrigger = true;
		Transform t = go.transform;
		Parts(t);
		Host.Make("playerAnimator", Host.Make("playerRotationTransform", t).transform, typeof(Animator));
		Host.Make("fxBonusParticles", t, typeof(ParticleSystem));
		foreach (string n in new string[] { "reactorFXTransform", "playerShadowTransform", "fxHighJumpTransform", "invincibilityGO", "hyperBarrierGO" })
			Host.Make(n, t, typeof(MeshRenderer));
		// A zero box leaves the sphere untouched; the magnet is an 8-unit trigger on the player's
		// own layer.
		GameObject magnet = Make("magnetGO1", t, StageHandler.PLAYER, Vector3.zero, typeof(MeshRenderer), typeof(SphereCollider));
		magnet.GetComponent<SphereCollider>().isTrigger = true;
		magnet.GetComponent<SphereCollider>().radius = 8;
		Host.Make("magnetGO2", magnet.transform, typeof(MeshRenderer));
		PlayerHandler ph = go.GetComponent<PlayerHandler>();
		ph.layerMask = Mask(StageHandler.OPPONENT, StageHandler.OBSTACLE, StageHandler.GUARD_RAIL, StageHandler.BIGFACE, StageHandler.RAMP,
			StageHandler.BONUS_COIN, StageHandler.BONUS_STAR, StageHandler.BONUS_BOX);
		// These fields are set in code before Wire, so the lookup by name only fills the rest.
		ph.playerBoxCollider = go.GetComponent<BoxCollider>();
		ph.engineASource = go.GetComponent<AudioSource>();
		ph.fxHighJumpRenderer = t.Find("fxHighJumpTransform").GetComponent<MeshRenderer>();
		ph.missleType1Prefab = missiles[0];
		ph.missleType2Prefab = missiles[1];
		ph.missleType3Prefab = missiles[2];
		ph.missleType4Prefab = missiles[3];
		ph.ragdollPrefab = ragdoll;
		ph.destroy01FXPrefab = fx;
		Host.Wire(ph, t);
		// Switched off after wiring, so clones start with these effects hidden.
		foreach (string n in new string[] { "fxHighJumpTransform", "invincibilityGO", "hyperBarrierGO", "magnetGO1" })
			t.Find(n).gameObject.SetActive(false);
		RacerHandler rh = go.GetComponent<RacerHandler>();
		rh.racerId = racerId;
		rh.playerScript = ph;
	}

	// TYPE_1/2: ShootHandler on the (inactive) root; TYPE_3/4: root (parentTransform) toggled by the pool, ShootHandler child with a seeker
	static Transform Missile(string name, int type) {
		bool seek = type == ShootHandler.TYPE_3 || type == ShootHandler.TYPE_4;
		Transform root = seek ? Host.Make(name, holder).transform : null;
		// For seekers the handler is a child named "shootScript" under the wrapper; otherwise the
		// handler object is itself the named template.
		GameObject go = Make(seek ? "shootScript" : name, seek ? root : holder, StageHandler.PLAYER_SHOOT, Vector3.zero, typeof(BoxCollider), typeof(ShootHandler));
		go.GetComponent<BoxCollider>().isTrigger = true;
		if (!seek) root = go.transform;
		go.SetActive(seek); // TYPE_1/2 clones wait inactive for InitElement (their FreeElement deactivates them)
		Host.Make("childTransform", go.transform, typeof(MeshRenderer));
		Host.Make("trailRenderer", go.transform, typeof(TrailRenderer));
		Host.Make("fxSmogParticles", go.transform, typeof(ParticleSystem));
		ShootHandler sh = go.GetComponent<ShootHandler>();
		sh.type = type;
		sh.layerMask = Mask(StageHandler.OPPONENT, StageHandler.OBSTACLE, StageHandler.BIGFACE, StageHandler.RAMP);
		if (seek) {
			sh.parentTransform = root;
			GameObject s = Host.Make("seekerScript", go.transform, typeof(SphereCollider), typeof(SeekerHandler));
			SeekerHandler sk = s.GetComponent<SeekerHandler>();
			// TYPE_3 gets the sword seeker; TYPE_4 gets the missile seeker.
			sk.type = type == ShootHandler.TYPE_3 ? SeekerHandler.TYPE_SWORD : SeekerHandler.TYPE_MISSLE;
			sk.sphereCollider = s.GetComponent<SphereCollider>();
			sk.sphereCollider.isTrigger = true;
			// Both seeker and handler are wired within the missile's root, so the names they find
			// belong to this missile only.
			Host.Wire(sk, root);
		}
		Host.Wire(sh, root);
		return root;
	}

	// per cup: a few track blocks along -z, each with a flashing light (LIGHT_FX) and a plain detail (PARTICLE_FX)
	static void Environments(Transform root) {
		string[] cups = { "Beach", "Mountain", "City" };
		for (int c = 0; c < cups.Length; c++) {
			// The "[c]" names let a cupEnvironments array field be filled with three elements when
			// the stage is wired.
			Transform env = Host.Make("cupEnvironments[" + c + "]", root).transform;
			for (int b = 0; b < 3; b++) {
				GameObject block = Host.Make(cups[c] + "Block0" + b, env, typeof(MeshRenderer), typeof(BlockHandler));
				block.tag = StageHandler.ENV_BASIC;
				// Blocks at z = 0, -100 and -200.
				block.transform.position = new Vector3(0, 0, -100 * b);
				GameObject lamp = Host.Make("lamp", block.transform, typeof(MeshRenderer), typeof(Light), typeof(ObjectHandler));
				lamp.tag = StageHandler.LIGHT_FX;
				lamp.transform.localPosition = new Vector3(8, 5, 0);
				lamp.GetComponent<ObjectHandler>().objectType = ObjectHandler.FLASHING_LIGHT;
				// The detail's ObjectHandler keeps its default objectType.
				GameObject detail = Host.Make("detail", block.transform, typeof(MeshRenderer), typeof(ObjectHandler));
				detail.tag = StageHandler.PARTICLE_FX;
				detail.transform.localPosition = new Vector3(-8, 0, 0);
			}
		}
	}
}

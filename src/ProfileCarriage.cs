/*
 * Holds a carriage made of five part slots. setProfile looks each part up in the item data manager
 * by category and id. Proof, carriar and wheel are required, while horse and extra may be missing
 * and are then left as empty ProfileItemCarriage objects. getHP sums the three required parts, and
 * getSpeed scales m_moveSpeed by Config.DEFAULT_SPEED.
 */
using System.Collections;

public class ProfileCarriage : ProfileBase {
	
	private const int MAX_CARRIAGE_PARTS_SLOT = 5;
	/// <summary>
	/// Slots are 0 carriar, 1 wheel, 2 proof, 3 horse and 4 extra, which is the index getParts
	/// expects.
	/// </summary>
	private ProfileItemCarriage[] _aParts;
	
	public ProfileCarriage() {
		this._aParts = new ProfileItemCarriage[MAX_CARRIAGE_PARTS_SLOT];
	}
	
	public ProfileItemCarriage m_proof {
		get {
			return this._aParts[2];
		}set {
			this._aParts[2] = value;
		}
	}
	
	public ProfileItemCarriage m_carriar {
		get {
			return this._aParts[0];
		}set {
			this._aParts[0] = value;
		}
	}
	
	public ProfileItemCarriage m_wheel {
		get {
			return this._aParts[1];
		}set {
			this._aParts[1] = value;
		}		
	}
	
	public ProfileItemCarriage m_horse {
		get {
			return this._aParts[3];
		}set {
			this._aParts[3] = value;
		}
	}

	public ProfileItemCarriage m_extra {
		get {
			return this._aParts[4];
		}
		set {
			this._aParts[4] = value;
		}
	}

	public float m_moveSpeed {
		get;
		set;
	}

	public override void setProfile(Hashtable objectData) {
		Hashtable proof = objectData["proof"] as Hashtable;
		Hashtable chassis = objectData["carriar"] as Hashtable;
		Hashtable wheel = objectData["wheel"] as Hashtable;
		Hashtable horse = objectData["horse"] as Hashtable;
		Hashtable extra = objectData["extra"] as Hashtable;
		
		// Each lookup is cast with as, so an item that is not a ProfileItemCarriage leaves the
		// slot null and getHP would then throw.
		this.m_proof = ProfileSystem.m_pItemDataManager.getItemObjectFromId(
			AScomp.toInt(proof["category"]), AScomp.toInt(proof["id"])) as ProfileItemCarriage;
		this.m_carriar = ProfileSystem.m_pItemDataManager.getItemObjectFromId(
			AScomp.toInt(chassis["category"]), AScomp.toInt(chassis["id"])) as ProfileItemCarriage;
		this.m_wheel= ProfileSystem.m_pItemDataManager.getItemObjectFromId(
			AScomp.toInt(wheel["category"]), AScomp.toInt(wheel["id"])) as ProfileItemCarriage;
		
		// 馬とエキストラは無い場合がある
		if (horse != null) {
			this.m_horse = ProfileSystem.m_pItemDataManager.getItemObjectFromId(
				AScomp.toInt(horse["category"]), AScomp.toInt(horse["id"])) as ProfileItemCarriage;
		}

		if (extra != null) {
			this.m_extra = ProfileSystem.m_pItemDataManager.getItemObjectFromId(
				AScomp.toInt(extra["category"]), AScomp.toInt(extra["id"])) as ProfileItemCarriage;
		}

		// If the data has no horse or extra, a part from an earlier setProfile stays in place.
		// Only a slot that is still null gets an empty part.
		if (this.m_horse == null) {
			this.m_horse = new ProfileItemCarriage();
		}

		if (this.m_extra == null) {
			this.m_extra = new ProfileItemCarriage();
		}
	}
	
	/// <summary>
	/// name is a slot index from 0 to 4, and any other value throws.
	/// </summary>
	public ProfileItemCarriage getParts(int name) {
		return this._aParts[name];
	}
	
	public int getHP() {
		// Horse and extra HP are not counted.
		return this.m_proof.m_hp + this.m_carriar.m_hp + this.m_wheel.m_hp;
	}
	
	public float getSpeed() {
        // m_moveSpeed is not set by setProfile and is 0 until assigned. A value equal to
        // Config.DEFAULT_SPEED gives 1.
        return m_moveSpeed / Config.DEFAULT_SPEED;
	}
}

/*
 * Holds a gem balance split into paid and free parts. It is built either from two ints or from a
 * Hashtable with pay and free keys. m_total is computed on each read, so 30 paid and 20 free give
 * 50.
 */
using System.Collections;

// ジェム（有料・無料）
public class Gem
{
	private int _pay;						// 有料ジェム
	private int _free;						// 無料ジェム

	public Gem(int payGem, int freeGem) {
		this._pay = payGem;
		this._free = freeGem;
	}

	public Gem(Hashtable gem) {
		this._pay = AScomp.toInt(gem["pay"]);
		this._free = AScomp.toInt(gem["free"]);
	}

	public int m_pay {
		get {
			return this._pay;
		}
		set {
			this._pay = value;
		}
	}

	public int m_free {
		get {
			return this._free;
		}
		set {
			this._free = value;
		}
	}

	public int m_total {
		get {
			return this._pay + this._free;
		}
	}
}

/*
 * Lights the first num of three widgets green and dims the rest to half-transparent white, storing
 * num so later calls can only raise it.
 */
using UnityEngine;

public class Stelle : MonoBehaviour {
	
	public UIWidget s1;
	public UIWidget s2;
	public UIWidget s3;
	
	private int curStelle;
	
	public void SetNumStelle(int num)
	{
		
		s1.color = num>0? Color.green:new Color(1,1,1,0.5f);
		s2.color = num>1? Color.green:new Color(1,1,1,0.5f);
		s3.color = num>2? Color.green:new Color(1,1,1,0.5f);
		this.curStelle = num;
	}
	
	public void SetNumStelleIfGreater(int num)
	{
		if (num>curStelle) {
			this.SetNumStelle(num);
		}
	}
	
}

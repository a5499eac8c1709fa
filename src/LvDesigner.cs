/*
 * Supplies per-level tuning for a 30-level cycle: four lookups map a level, wrapped into 1..30
 * when above 30, plus player life or a size to numbers. The two pearl methods roll a random chance
 * of naming a pearl. Start must run before any pearl roll, since those rolls read a pearl string
 * from the DataManager found there. setPermitPearlAppear can switch the rolls off.
 */
using UnityEngine;




public class LvDesigner : MonoBehaviour {
	
	/// <summary>
	/// Set in Start from the scene object named "DataManager", and Start fails if that object is
	/// absent.
	/// </summary>
	private GameObject _go_dm;
	private DataManager _dm;
	
	
	//ハンドアウトバグ対応
	private bool _permitPearlAppear = true;
	
	// Use this for initialization
	void Start () {
		

		_go_dm = GameObject.Find("DataManager");
		_dm = _go_dm.GetComponent<DataManager>();
		
	}
	
	/// <summary>
	/// Levels 0 or below are not wrapped and match no row, so they keep (1,1). Where a level has a
	/// playerLife_ threshold, only x changes: level 6 gives (40,1) below 3 lives and (60,1) from 3
	/// on.
	/// </summary>
	public  Vector2 get_count_size(int lv_,int playerLife_){
		
		Vector2 r = new Vector2(1,1);
		
		// Levels above 30 wrap into 1..30: 45 maps to 15, and 60, 90 and so on map to 30.
		if(lv_ > 30){ lv_ = (lv_ - 1) % 30 + 1; }
		
		if(lv_==1){
			r.x = 3; r.y = 2;
		}
		if(lv_==2){
			r.x = 5; r.y = 2;
		}
		if(lv_==3){
			r.x = 3; r.y = 3;
			if(playerLife_ >=4){ r.x = 4; }
		}
		if(lv_==4){
			r.x = 4; r.y = 3;
			if(playerLife_ >=3){ r.x = 5; }
		}
		if(lv_==5){
			r.x = 1; r.y = 4;
			if(playerLife_ >=4){ r.x = 2; }
		}
		
		if(lv_==6){
			r.x = 40; r.y = 1;
			if(playerLife_ >=3){ r.x = 60; }
		}
		if(lv_==7){
			r.x = 3; r.y = 3;
			if(playerLife_ >=4){ r.x = 4; }
		}
		if(lv_==8){
			r.x = 5; r.y = 2;
			if(playerLife_ >=3){ r.x = 8; }
		}
		if(lv_==9){
			r.x = 2; r.y = 3;
			if(playerLife_ >=4){ r.x = 5; }
		}
		if(lv_==10){
			r.x = 1; r.y = 2;
			if(playerLife_ >=4){ r.x = 2; }
		}
		if(lv_==11){
			r.x = 45; r.y = 1;
			if(playerLife_ >=2){ r.x = 65; }
		}
		if(lv_==12){
			r.x = 4; r.y = 3;
			if(playerLife_ >=3){ r.x = 5; }
		}
		if(lv_==13){
			r.x = 4; r.y = 2;
			if(playerLife_ >=2){ r.x = 7; }
		}
		if(lv_==14){
			r.x = 1; r.y = 4;
			if(playerLife_ >=2){ r.x = 2; }
		}
		if(lv_==15){
			r.x = 2; r.y = 2;
		}
		if(lv_==16){
			r.x = 4; r.y = 2;
		}
		if(lv_==17){
			r.x = 40; r.y = 2;
		}
		if(lv_==18){
			r.x = 20; r.y = 1;
			if(playerLife_ >=3){ r.x = 40; }
		}
		if(lv_==19){
			r.x = 3; r.y = 3;
			if(playerLife_ >=3){ r.x = 5; }
		}
		if(lv_==20){
			r.x = 5; r.y = 2;
			if(playerLife_ >=3){ r.x = 7; }
		}
		if(lv_==21){
			r.x = 5; r.y = 2;
			if(playerLife_ >=3){ r.x = 4; }
		}
		if(lv_==22){
			r.x = 60; r.y = 1;
			if(playerLife_ >=3){ r.x = 80; }
		}
		if(lv_==23){
			r.x = 6; r.y = 3;
			if(playerLife_ >=4){ r.x = 7; }
		}
		if(lv_==24){
			r.x = 3; r.y = 2;
			if(playerLife_ >=3){ r.x = 4; }
		}
		if(lv_==25){
			r.x = 2; r.y = 4;
		}
		if(lv_==26){
			r.x = 1; r.y = 1;
		}
		if(lv_==27){
			r.x = 1; r.y = 4;
		}
		if(lv_==28){
			r.x = 1; r.y = 1;
		}
		if(lv_==29){
			r.x = 1; r.y = 1;
		}
		if(lv_==30){
			r.x = 5; r.y = 3;
		}
		
	return r;
		
	}
	
	
	/// <summary>
	/// Unmatched levels get (1,1,1,540); levels above 30 wrap into 1..30 as above.
	/// </summary>
	public Vector4 get_capa_typeTotype(int lv_){
		
		Vector4 r = new Vector4(1,1,1,9*60);// velocity / tuneTypeMax / countOfTone / duration
		
		
		if(lv_ > 30){ lv_ = (lv_ - 1) % 30 + 1; }
		
		
		
		// Each w is written as n*60, so level 3 gets 15*60 = 900. Levels 1, 11, 17, 22 and 27 to
		// 29 all get (0,1,1,60), and level 6 is the only other row with x = 0.
		if(lv_==1){
			r.x = 0; r.y = 1; r.z = 1; r.w = 1*60;
		}
		if(lv_==2){
			r.x = 1; r.y = 1; r.z = 1; r.w = 10*60;
		}
		if(lv_==3){
			r.x = 2; r.y = 1; r.z = 1; r.w = 15*60;
		}
		if(lv_==4){
			r.x = 2; r.y = 2; r.z = 2; r.w = 2*60;
		}
		if(lv_==5){
			r.x = 2; r.y = 2; r.z = 3; r.w = 3*60;
		}
		
		if(lv_==6){
			r.x = 0; r.y = 1; r.z = 3; r.w = 10*60;
		}
		if(lv_==7){
			r.x = 3; r.y = 1; r.z = 3; r.w = 10*60;
		}
		if(lv_==8){
			r.x = 4; r.y = 1; r.z = 2; r.w = 2*60;
		}
		if(lv_==9){
			r.x = 3; r.y = 2; r.z = 2; r.w = 10*60;
		}
		if(lv_==10){
			r.x = 1; r.y = 4; r.z = 4; r.w = 5*60;
		}
		if(lv_==11){
			r.x = 0; r.y = 1; r.z = 1; r.w = 1*60;
		}
		if(lv_==12){
			r.x = 3; r.y = 1; r.z = 2; r.w = 5*60;
		}
		if(lv_==13){
			r.x = 3; r.y = 3; r.z = 4; r.w = 4*60;
		}
		if(lv_==14){
			r.x = 2; r.y = 1; r.z = 3; r.w = 6*60;
		}
		if(lv_==15){
			r.x = 2; r.y = 3; r.z = 3; r.w = 3*60;
		}
		if(lv_==16){
			r.x = 2; r.y = 4; r.z = 4; r.w = 10*60;
		}
		if(lv_==17){
			r.x = 0; r.y = 1; r.z = 1; r.w = 1*60;
		}
		if(lv_==18){
			r.x = 3; r.y = 1; r.z = 1; r.w = 2*60;
		}
		if(lv_==19){
			r.x = 2; r.y = 1; r.z = 4; r.w = 10*60;
		}
		if(lv_==20){
			r.x = 5; r.y = 2; r.z = 2; r.w = 2*60;
		}
		if(lv_==21){
			r.x = 2; r.y = 4; r.z = 4; r.w = 10*60;
		}
		if(lv_==22){
			r.x = 0; r.y = 1; r.z = 1; r.w = 1*60;
		}
		if(lv_==23){
			r.x = 5; r.y = 2; r.z = 2; r.w = 5*60;
		}
		if(lv_==24){
			r.x = 3; r.y = 3; r.z = 3; r.w = 8*60;
		}
		if(lv_==25){
			r.x = 3; r.y = 2; r.z = 4; r.w = 2*60;
		}
		if(lv_==26){
			r.x = 5; r.y = 1; r.z = 1; r.w = 3*60;
		}
		if(lv_==27){
			r.x = 0; r.y = 1; r.z = 1; r.w = 1*60;
		}
		if(lv_==28){
			r.x = 0; r.y = 1; r.z = 1; r.w = 1*60;
		}
		if(lv_==29){
			r.x = 0; r.y = 1; r.z = 1; r.w = 1*60;
		}
		if(lv_==30){
			r.x = 5; r.y = 4; r.z = 4; r.w = 1*60;
		}
		
		return r;
		
	}
	
	/// <summary>
	/// Only levels 1, 3, 4, 7, 9, 11, 13 and 15 can yield a pearl, and lv_ is not wrapped, so level
	/// 31 never does. Each of these levels reads the pearl string at the index equal to its pearl
	/// number, 1 to 8, so the string needs at least 9 characters. A win returns "Pearl" plus that
	/// number, such as "Pearl4" for level 7.
	/// </summary>
	public string get_pearlName_byMeteor(int lv_){
		
		string r = "none";
		
		if(!_permitPearlAppear)return r;
		
		string pearls = _dm.get_pearls ();
		
		int pearlNo_tentative = 0;
			
		// Odds are 1 in bufanHazure: 1 in 10000 unless the level's character is "0", in which case
		// the level's own figure is used. Level 9 with "0" wins only when Random.Range(0,100)
		// returns 0, a 1% chance. Level 1 with "0" always wins, since Random.Range(0,1) can only
		// return 0.
		int bufanHazure = 10000;
		if(lv_==1){
			string tentative = pearls.Substring(1,1);
			if(tentative =="0"){ bufanHazure = 1; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=1;
		}
		if(lv_==3){
			string tentative = pearls.Substring(2,1);
			if(tentative =="0"){ bufanHazure = 50; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=2;
		}
		if(lv_==4){
			string tentative = pearls.Substring(3,1);
			if(tentative =="0"){ bufanHazure = 50; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=3;
		}
		if(lv_==7){
			string tentative = pearls.Substring(4,1);
			if(tentative =="0"){ bufanHazure = 50; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=4;
		}
		if(lv_==9){
			string tentative = pearls.Substring(5,1);
			if(tentative =="0"){ bufanHazure = 100; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=5;
		}
		if(lv_==11){
			string tentative = pearls.Substring(6,1);
			if(tentative =="0"){ bufanHazure = 500; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=6;
		}
		if(lv_==13){
			string tentative = pearls.Substring(7,1);
			if(tentative =="0"){ bufanHazure = 100; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=7;
		}
		if(lv_==15){
			string tentative = pearls.Substring(8,1);
			if(tentative =="0"){ bufanHazure = 200; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=8;
		}
	
	
		if(pearlNo_tentative == 0)return r;
		r = "Pearl"+pearlNo_tentative.ToString();
		
		return r;
		
	}
	
	
	/// <summary>
	/// Uses the same scheme for levels 5, 8, 10, 12, 14, 16, 18 and 19, reading characters 9 to 16
	/// for pearls 9 to 16, so the string needs at least 17 characters to reach level 19.
	/// </summary>
	public string get_pearlName_byEnemy(int lv_){
		
		string r = "none";
		
		if(!_permitPearlAppear)return r;
		
		
		string pearls = _dm.get_pearls ();
		
		int pearlNo_tentative = 0;
			
		int bufanHazure = 10000;
		if(lv_==5){
			string tentative = pearls.Substring(9,1);
			if(tentative =="0"){ bufanHazure = 50; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=9;
		}
		if(lv_==8){
			string tentative = pearls.Substring(10,1);
			if(tentative =="0"){ bufanHazure = 100; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=10;
		}
		if(lv_==10){
			string tentative = pearls.Substring(11,1);
			// Level 10 with "0" wins half the time, since Random.Range(0,2) returns 0 or 1.
			if(tentative =="0"){ bufanHazure = 2; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=11;
		}
		if(lv_==12){
			string tentative = pearls.Substring(12,1);
			if(tentative =="0"){ bufanHazure = 50; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=12;
		}
		if(lv_==14){
			string tentative = pearls.Substring(13,1);
			if(tentative =="0"){ bufanHazure = 70; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=13;
		}
		if(lv_==16){
			string tentative = pearls.Substring(14,1);
			if(tentative =="0"){ bufanHazure = 5; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=14;
		}
		if(lv_==18){
			string tentative = pearls.Substring(15,1);
			if(tentative =="0"){ bufanHazure = 70; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=15;
		}
		if(lv_==19){
			string tentative = pearls.Substring(16,1);
			if(tentative =="0"){ bufanHazure = 15; }
			int rand_pearl = Random.Range(0,bufanHazure);
			if(rand_pearl < 1)pearlNo_tentative=16;
		}
	
	
		if(pearlNo_tentative == 0)return r;
		r = "Pearl"+pearlNo_tentative.ToString();
		
		return r;
		
	}
	
	/// <summary>
	/// While false, both pearl methods return "none" before reading DataManager.
	/// </summary>
	public void setPermitPearlAppear(bool flag_){
		_permitPearlAppear = flag_;
	}	
	
	
	
	
	/// <summary>
	/// Starts from size_, adds 15 for size 4 at every level, adds the loop bonus, then applies the
	/// wrapped level's adjustments. Example: level 40 with size 2 gives 2, then 3 for being past
	/// 30, then wraps to level 10 and adds 40, returning 43.
	/// </summary>
	public int get_life(int lv_, int size_){
	
		
		
		
		int r = size_;
		
		if(size_ == 4)r += 15;
		
		
		// Each loop past 30 adds 1, up to +3 past 90; then the level wraps into 1..30, so level 45
		// becomes 15 with +1.
		if(lv_>30){ 
			r ++;
		}
		if(lv_>60){ 
			r ++;
		}
		if(lv_>90){ 
			r ++;
		}
		if(lv_ > 30){ lv_ = (lv_ - 1) % 30 + 1; }
		
		if(lv_==5){
			// Level 5 with size 4 on the first loop gives 4 + 15 + 5 = 24.
			if(size_ == 4)r += 5;
			if(size_ == 3)r += 0;
			if(size_ == 2)r += 0;
		}	
		if(lv_==8 && size_ == 2)r+=7;
		if(lv_==9){
			if(size_ == 3)r += 3;
			if(size_ == 2)r += 2;
		}
		if(lv_==10){
			if(size_ == 2)r += 40;
			if(size_ == 1)r += 15;
		}
		if(lv_==13 && size_ == 2)r += 7;
		if(lv_==15){
			if(size_ == 2)r += 15;
			if(size_ == 1)r += 1;
		}
		if(lv_==16){
			if(size_ == 2)r += 20;
			if(size_ == 1)r += 3;
		}
		if(lv_==17 && size_ == 2)r -=1;
		
		if(lv_==18 && size_ == 1)r ++;
		
		if(lv_==21){
			if(size_ == 2)r += 20;
			if(size_ == 1)r += 5;
		}
		// This assigns instead of adding, so level 22 with size 2 returns 1 on every loop,
		// dropping the loop bonus.
		if(lv_==22 && size_ == 2)r = 1;
		if(lv_==24){
			if(size_ == 2)r += 20;
			if(size_ == 1)r += 1;
		}
		if(lv_==26 && size_ == 1)r += 50;
		if(lv_==27){
			if(size_ == 3)r += 10;
			if(size_ == 2)r += 10;
			if(size_ == 1)r += 5;
		}
		if(lv_==30){
			if(size_ == 3)r += 50;
			if(size_ == 2)r += 10;
			if(size_ == 1)r += 3;
		}
		
		
		
		return r;
		
	}
	
	/// <summary>
	/// Starts at parentSize_ and applies the lines below in order, so the general +1 from level 5
	/// and the second +1 from level 17 stack. Example: level 30 with parent size 3 gives 3 + 1 + 1
	/// − 2 = 3.
	/// </summary>
	public int get_devideCount(int lv_,int parentSize_){
		
		if(lv_ > 30){ lv_ = (lv_ - 1) % 30 + 1; }
		
		int r = parentSize_;
		
		if(lv_==3 && parentSize_ == 2)r += 2;//補正　分かれれ過ぎるので・・
		if(lv_>=5)r ++ ;
		if(lv_==5 && parentSize_ == 4)r -- ;
		if(lv_==7 && parentSize_ == 3)r += 2 ;
		if(lv_==9 && parentSize_ == 2)r ++ ;
		// Lines that set 1 (levels 10, 16, 17, 21 and 27) are final, since no later line applies
		// to those levels. For levels 17 and 21 they also undo the level-17 bump.
		if(lv_==10 && parentSize_ == 2)r = 1 ;
		if(lv_==13 && parentSize_ == 2)r += 2;
		if(lv_==15 && parentSize_ == 2)r += 15 ;
		if(lv_==16 && parentSize_ == 2)r = 1 ;
		if(lv_>=17)r ++ ;
		if(lv_==17 && parentSize_ == 2)r = 1 ;
		if(lv_==21 && parentSize_ == 2)r = 1 ;
		if(lv_==23 && parentSize_ == 3)r -- ;
		if(lv_==24 && parentSize_ == 2)r += 20 ;
		// At level 25 the -1 offsets one bump and size 2 gets it back, so size 3 gives 4 and size
		// 2 also gives 4.
		if(lv_==25){
			r --;
			if(parentSize_ == 2)r ++ ;
		}
		if(lv_==27)r = 1 ;
		if(lv_==30)r -= 2 ;
		
		
		return r;
		
	}
	
	
}

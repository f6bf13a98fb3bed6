/*
 * In Awake, passes dataSource to MecanimEventManager if it is set, or the dataSources array
 * otherwise; with neither, it logs a message and registers nothing.
 */
using UnityEngine;

public class MecanimEventSetupHelper : MonoBehaviour
{
	public MecanimEventData dataSource;
	public MecanimEventData[] dataSources;
	
	void Awake(){
		if(dataSource==null){
			if(dataSources==null||dataSources.Length==0){
				Debug.Log("Please setup data source of event system.");
				return;
			}
		}
		
		if(dataSource!=null){
			MecanimEventManager.SetEventDataSource(dataSource);
		}else{
			MecanimEventManager.SetEventDataSource(dataSources);
		}
	}
}

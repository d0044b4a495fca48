/*
 * Mouse event component typed to deliver ButterflyPrefabScript targets to listeners.
 */
using UnityEngine;
using EduUtils.Events;
public class ButterflyMouseGeneric : GenericMouseEvent<ButterflyPrefabScript>{
	
}

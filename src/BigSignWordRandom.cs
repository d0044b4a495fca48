/*
 * Shows a random question by setting the current child on two nested levels of ObjectSequence.
 * CreateRandomizer must run first: it builds one Randomizer over the top-level children and, in
 * the same order, one Randomizer over each child's own children. RandomQuestion indexes that list.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
public class BigSignWordRandom : MonoBehaviour
{

    Randomizer randomQuestionGroup;
    List<Randomizer> randomizerQuestionList=new List<Randomizer>();
    public void CreateRandomizer()
    {
        ObjectSequence os = gameObject.GetComponent<ObjectSequence>();
        randomQuestionGroup = new Randomizer(os.children, true);

        for (int i = 0; i < os.children.Length; i++)
        {
            Randomizer r = new Randomizer(os.children[i].GetComponent<ObjectSequence>().children, false);
            randomizerQuestionList.Add(r);
        }
    }

    public void RandomQuestion()
    {
        ObjectSequence os = gameObject.GetComponent<ObjectSequence>();
       int i= randomQuestionGroup.getRandom(false);
        os.setCurrentChildIndex(i);
       
        // The same index i picks both the group and its own Randomizer, so list order has to match
        // child order.
        os.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(randomizerQuestionList[i].getRandom(false));
    }
}

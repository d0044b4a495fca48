/*
 * Chooses questions for the snow word game. CreateRandomizer must run first to build the group
 * picker and one variant picker per group. SetSentencesQuestions then draws the round's pair of
 * neighbouring groups, stores it in index1 and index2, and assigns groups and variants to the
 * sentences. SelectSnowsIndexes must come after it, since it reads that pair to label the snows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Visual;


public class SnowWordRandom : MonoBehaviour
{
    public ObjectSequence sentencePrefab;


    List<Randomizer> questionsRandomziersList = new List<Randomizer>();
    Randomizer randomQuestionIndex;

    int index1;
    int index2;
    public void CreateRandomizer()
    {
        randomQuestionIndex = new Randomizer(sentencePrefab.children, false);

        for (int i = 0; i < sentencePrefab.children.Length; i++)
        {
            Randomizer temp = new Randomizer(sentencePrefab.children[i].GetComponent<ObjectSequence>().children, false);
            questionsRandomziersList.Add(temp);
        }
    }

    /// <summary>
    /// sentences may hold at most three entries, the length of the shuffled index array. Each
    /// sentence gets a group and a random variant drawn from that group's Randomizer.
    /// </summary>
    public void SetSentencesQuestions(ObjectSequence[] sentences)
    {
        int[] questionSwtichIndexes = SelectQuestinosIndeses();

        for (int i = 0; i < sentences.Length; i++)
        {
            sentences[i].setCurrentChildIndex(questionSwtichIndexes[i]);
            sentences[i].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(questionsRandomziersList[questionSwtichIndexes[i]].getRandom(false));
        }
    }

    int[] SelectQuestinosIndeses()
    {
        index1 = randomQuestionIndex.getRandom(false);
        // Even 2 pairs with 3, and odd 3 pairs with 2.
        index2 = index1 % 2 == 0 ? index1 + 1 : index1 - 1;

        randomQuestionIndex.randomRule.addBlock(index2);

        float rand = UnityEngine.Random.Range(0f, 1f);

        // nr repeats one of the pair, so among three sentences one group appears twice.
        int nr = rand > 0.5f ? index1 : index2;

        int[] randomIndexes = {
            index1,
            index2,
            nr,
        };

        ArrayUtils.randomize(ref randomIndexes);

        return randomIndexes;
    }

    /// <summary>
    /// Alternates the pair across the snows from a random start. rand 0.3 yields index2, then
    /// index1 at 0.8, then index2 at 0.3.
    /// </summary>
    public void SelectSnowsIndexes(List<Transform> snows)
    {
        float rand = UnityEngine.Random.Range(0f, 1f);

        for (int i = 0; i < snows.Count; i++)
        {
            snows[i].GetChild(0).GetComponent<ObjectSequence>().setCurrentChildIndex(rand > 0.5f ? index1 : index2);

            if (rand > 0.5f)
            {
                rand -= 0.5f;
            }
            else
            {
                rand += 0.5f;
            }
        }

    }
}

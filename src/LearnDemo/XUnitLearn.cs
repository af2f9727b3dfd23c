/*
 * Provides methods with fixed results for unit tests to check: constants, empty and one-item
 * sequences, null and non-null objects, and a method that throws. Single is one shared instance,
 * and XUnitLearnSub adds no members.
 */
using System;
using System.Collections.Generic;

namespace SolreTor.PublicCommons.LearnDemo
{
    public class XUnitLearn
    {
        public static readonly XUnitLearn Single =new XUnitLearn();

        public int Rentru4() {
            return 4;
        }

        public bool BigThan4(int value)=>value>4;

        public string RentruStr4()=>""+4;

        public System.Collections.IEnumerable EmptyArray() {
            return new int[] { };        
        }

        public System.Collections.IEnumerable NotEmptyArray()
        {
            return new int[] {1};
        }

        public object RentuNotNull()=>new object();

        public object RentuNull()=>null;

        public void ThrowIndexOutOfRangeException()
        {
            var arry=new int[] { };
            // An empty array has no index 1, so this line always throws IndexOutOfRangeException.
            arry[1]=1;
        }

    }

    public class XUnitLearnSub : XUnitLearn { 
    }
}

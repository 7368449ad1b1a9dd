/*
 * A static message bus built on reflection: objects register method names, and raising a name
 * calls the method of that name on each registered object. registeredEvents maps each name to a
 * Hashtable from priority to a list of waiters. Event returns -1 when the name has no
 * registrations and 0 otherwise, skipping null waiters and those whose type lacks the method.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System;

public class CEvent 
{
    private static System.Collections.Hashtable registeredEvents = new System.Collections.Hashtable();

    /// <summary>
    /// Nothing checks for duplicates, so registering the same object twice for a name makes Event
    /// call it twice. Null names are skipped.
    /// </summary>
    public static void Registry(System.Object waiter, int priority, params string[] methods)
    {
        int mCount = methods.Length;
        if( mCount == 0 )
            return;
        for (int i = 0; i < mCount; i++)
        {
            string methodName = methods[i];
            if (methodName == null)
                continue;
            if(registeredEvents.ContainsKey(methodName))
            {
                Hashtable ht = registeredEvents[methodName] as Hashtable;
                if(ht == null)
                {
                    ht = new Hashtable();
                    registeredEvents.Add(methodName, ht);
                }
                List<System.Object> os = ht[priority] as List<System.Object>;
                if (os == null)
                {
                    os = new List<System.Object>();
                    ht.Add(priority, os);
                }
                os.Add(waiter);
                ht[priority] = os;

                registeredEvents[methodName] = ht;
            }
            else
            {
                Hashtable ht = new Hashtable();
                List<System.Object> os = new List<System.Object>();
                os.Add(waiter);
                ht.Add(priority, os);
                registeredEvents.Add(methodName, ht);
            }
        }
    }

    public static void Registry(System.Object waiter, params string[] methods)
    {
        Registry(waiter, 0, methods);
    }

    public static int Event(string eventName, params System.Object[] args)
    {
        Hashtable priorities = registeredEvents[eventName] as Hashtable;
        if( priorities == null )
             return -1;
        // Priority groups are visited in Hashtable enumeration order, which is unsorted, so the
        // priority number alone does not fix call order.
        foreach( List<System.Object> waiters in priorities.Values )
        {
            for (int i = 0; i < waiters.Count; i++)
            {
                System.Object obj = waiters[i];
                if (obj == null)
                    continue;
                Type t = obj.GetType();
                // The method is looked up by name on the runtime type at every call; a type with
                // overloads of that name makes GetMethod throw AmbiguousMatchException.
                MethodInfo mInfo = t.GetMethod(eventName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (mInfo == null)
                    continue;
                // The arguments must match the method's parameters in count and type, or Invoke
                // throws.
                if(args.Length > 0)
                    mInfo.Invoke(obj, args);
                else
                    mInfo.Invoke(obj, null);
            }
        }
        return 0;
    }

    public static void DisplayEvents()
    {
        foreach(String key in registeredEvents.Keys)
        {
            Hashtable ht = registeredEvents[key] as Hashtable;
            if( ht == null )
                continue;
            foreach( int index in ht.Keys)
            {
                List<System.Object> l = ht[index] as List<System.Object>;
                for(int i = 0; i < l.Count; i++ )
                {
                    Debug.Log(key + ", priority " + index + ": " + l[i]);
                }
            }
        }
    }
}

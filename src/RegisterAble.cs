/*
 * Generic registry over a dictionary. register overwrites an existing key, unregister of an absent
 * key does nothing, and getByKey returns default(ValueType), which is null or zero, when the key
 * is missing.
 */
using System;
using System.Collections.Generic;

/// 注册模板类
public class RegisterAble<KeyType, ValueType>
{
    protected Dictionary<KeyType, ValueType> m_registed = new Dictionary<KeyType, ValueType>();

    /// 注册
    public void register(KeyType key, ValueType value)
    {
        m_registed[key] = value;
    }

    /// 取消注册
    public void unregister(KeyType key)
    {
        if(m_registed.ContainsKey(key))
        {
            m_registed.Remove(key);
        }
    }

    /// 清掉注册的所有对象
    public virtual void unregisterAll()
    {
        m_registed.Clear();
    }


    public ValueType getByKey(KeyType key)
    {
        if(m_registed.ContainsKey(key))
        {
            return m_registed[key];
        }
        return default(ValueType);
    }

    /// <summary>
    /// Returns the live key view, so it reflects later changes, and enumerating it while
    /// registering or unregistering throws.
    /// </summary>
    public Dictionary<KeyType, ValueType>.KeyCollection getAllKeys()
    {
        return m_registed.Keys;
    }
}

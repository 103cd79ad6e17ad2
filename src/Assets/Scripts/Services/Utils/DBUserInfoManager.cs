/*
 * Keeps every write as an SQL string in a queue. Update drains the queue inside a single SQLite
 * transaction, and Write triggers that drain at once when asked. Read drains the queue first so
 * queries see pending writes, then maps each row onto a new object by reflection, matching columns
 * to public fields. OpenLocalDB closes any open connection, which flushes its queue, before
 * opening the file and creating missing tables.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace csvDataAccess
{
}

/// <summary>
/// The local save: one SQLite database under Application.persistentDataPath, one profile a device.
/// Callers hand in values already written as SQL literals, in the tables' column order. A write asked for at once runs
/// at once; the others wait and run together in one transaction at the next Update (every frame), read or close.
/// </summary>
public static class DBUserInfoManager
{
    /// <summary>
    /// Null before OpenLocalDB and after CloseLocalDB. While it is null, Update does nothing, so
    /// queued writes wait for the next open.
    /// </summary>
    private static SqliteConnection mConnection = null;
    /// <summary>
    /// SQL statements not yet run, kept in the order they were asked for.
    /// </summary>
    private static List<string> mWrites = new List<string>();

    /// <summary>
    /// Appended to CREATE TABLE IF NOT EXISTS, so a table already in the file keeps its old
    /// columns. The column order here is the order InsertInfo's values must follow, and the order
    /// Read's positional field names follow.
    /// </summary>
    private static string[] mTables = new string[]
    {
        "UserInfoTable (userid TEXT PRIMARY KEY, username TEXT, level INTEGER, occ INTEGER, occs TEXT, coin INTEGER, gold INTEGER, " +
            "vip INTEGER, sign TEXT, astrictshop TEXT, firstsign TEXT, lastsign TEXT, combo INTEGER, continuesign INTEGER, " +
            "lastlogin TEXT, babynum INTEGER, heroawardlevel INTEGER, equipawardlevel INTEGER, labpoint INTEGER, labcount INTEGER, " +
            "mission TEXT, passnum INTEGER, passtime INTEGER, lotterycount INTEGER, lasttime TEXT, goldlotteryleft INTEGER, " +
            "goldlotteryright INTEGER, dialotteryleft INTEGER, dialotteryright INTEGER)",
        "UserNpcTable (id INTEGER PRIMARY KEY, npcid INTEGER, strengthlevel INTEGER, isfight INTEGER, isformation INTEGER, isbaby INTEGER)",
        "UserItemTable (id INTEGER PRIMARY KEY, itemid INTEGER, strengthlevel INTEGER, addlevel INTEGER, itemnum INTEGER, " +
            "equipheroid INTEGER, equipitemid INTEGER)",
        "UserTaskTable (id INTEGER PRIMARY KEY, type INTEGER, tag INTEGER, progress TEXT)",
        "UserGuideStepTable (id INTEGER PRIMARY KEY, ispass INTEGER, step TEXT)",
    };

    public static void OpenLocalDB()
    {
        // Reopening first closes the current connection, which also flushes its pending writes.
        CloseLocalDB();
        Directory.CreateDirectory(Application.persistentDataPath);
        string path = Path.Combine(Application.persistentDataPath, "userinfo.db");
        // Pooling is off so that Dispose really closes the file instead of handing the connection
        // back to a pool.
        mConnection = new SqliteConnection("Data Source=" + path + ";Pooling=False");
        mConnection.Open();
        for (int i = 0; i < mTables.Length; i++)
        {
            // Run at once, so every table exists before anything else is read or written.
            Write("CREATE TABLE IF NOT EXISTS " + mTables[i], true);
        }
    }

    public static void CloseLocalDB()
    {
        if (mConnection == null)
        {
            return;
        }
        // Pending writes are flushed before the connection goes away.
        Update();
        mConnection.Dispose();
        mConnection = null;
    }

    public static void Update()
    {
        if (mConnection == null || mWrites.Count == 0)
        {
            return;
        }
        // a batch that fails is rolled back and not run again
        List<string> writes = mWrites;
        mWrites = new List<string>();
        using (SqliteTransaction transaction = mConnection.BeginTransaction())
        {
            for (int i = 0; i < writes.Count; i++)
            {
                using (SqliteCommand command = new SqliteCommand(writes[i], mConnection, transaction))
                {
                    command.ExecuteNonQuery();
                }
            }
            transaction.Commit();
        }
    }

    public static void InsertInfo(string table, string[] values, bool now)
    {
        // For example, values {"1","5","0","0","1","0"} for UserNpcTable become "INSERT INTO
        // UserNpcTable VALUES (1,5,0,0,1,0)".
        Write("INSERT INTO " + table + " VALUES (" + string.Join(",", values) + ")", now);
    }

    public static void UpdateInfo(string table, string[] cols, string[] values, string keyCol, string keyValue, bool now)
    {
        string[] sets = new string[cols.Length];
        for (int i = 0; i < cols.Length; i++)
        {
            // For example, cols {"coin"}, values {"120"}, keyCol "userid" and keyValue "'u1'" give
            // "UPDATE UserInfoTable SET coin=120 WHERE userid='u1'". Quoting the values is the
            // caller's job.
            sets[i] = cols[i] + "=" + values[i];
        }
        Write("UPDATE " + table + " SET " + string.Join(",", sets) + " WHERE " + keyCol + "=" + keyValue, now);
    }

    public static void DeleteInfo(string table, string[] cols, string[] values, bool now)
    {
        string[] wheres = new string[cols.Length];
        for (int i = 0; i < cols.Length; i++)
        {
            wheres[i] = cols[i] + "=" + values[i];
        }
        // All conditions must hold together. For example, {"id","itemid"} with {"4","9"} gives
        // "WHERE id=4 AND itemid=9".
        Write("DELETE FROM " + table + " WHERE " + string.Join(" AND ", wheres), now);
    }

    /// <summary>The profile's row, or null when this device has none yet.</summary>
    public static UserInfo GetUserInfo(string userid)
    {
        // Single quotes in the id are doubled so the id stays one literal. userid is the primary
        // key, so there is at most one row.
        List<UserInfo> infos = Read<UserInfo>("SELECT * FROM UserInfoTable WHERE userid='" + userid.Replace("'", "''") + "'", null);
        return infos.Count == 0 ? null : infos[0];
    }

    public static List<NpcObject> GetUserNpcs()
    {
        // Fields are taken by column position, so the strengthlevel column fills NpcObject.level
        // and npcid fills npcId.
        return Read<NpcObject>("SELECT * FROM UserNpcTable", new string[] { "id", "npcId", "level", "isFight", "isFormation", "isBaby" });
    }

    public static List<ItemObject> GetUserItems()
    {
        // With null fields, every column name must match an ItemObject field exactly, including
        // case.
        return Read<ItemObject>("SELECT * FROM UserItemTable", null);
    }

    public static List<UserTaskInfo> GetUserTasks()
    {
        return Read<UserTaskInfo>("SELECT * FROM UserTaskTable", null);
    }

    public static List<UserGuidesInfo> GetUserGuides()
    {
        // The table's step column is read into the stepstate field.
        return Read<UserGuidesInfo>("SELECT * FROM UserGuideStepTable", new string[] { "id", "ispass", "stepstate" });
    }

    private static void Write(string sql, bool now)
    {
        // Even an immediate write joins the queue, so it runs after every earlier queued write, in
        // the same transaction.
        mWrites.Add(sql);
        if (now)
        {
            Update();
        }
    }

    /// <summary>One record a row; each column goes to the field of the same name, or of the name given at its place.</summary>
    private static List<T> Read<T>(string sql, string[] fields) where T : new()
    {
        // Flushes first, so a query sees every write asked for before it.
        Update();
        List<T> rows = new List<T>();
        using (SqliteCommand command = new SqliteCommand(sql, mConnection))
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                T row = new T();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Every column needs a public field of that name (or of the name given at its
                    // place) on T.
                    FieldInfo field = typeof(T).GetField(fields == null ? reader.GetName(i) : fields[i]);
                    object value = reader.GetValue(i);
                    if (field.FieldType == typeof(string))
                    {
                        // A NULL string column becomes an empty string.
                        field.SetValue(row, value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        // Any field that is not a string is set as an int, with NULL read as 0, so
                        // records read here may hold only string and int fields.
                        field.SetValue(row, value is DBNull ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    }
                }
                rows.Add(row);
            }
        }
        return rows;
    }
}

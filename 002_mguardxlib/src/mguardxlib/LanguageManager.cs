using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace LangSup
{
    /// <summary>
    /// The native text identifiers. They are the numbers of guardxcslib.vuText, which CMLanguage
    /// casts straight to this type, so no member is named here.
    /// </summary>
    internal enum StringId
    {
    }
}

/// <summary>
/// The texts of one loaded language, in memory from AllocHGlobal. A text that the file does not
/// hold stays null in m_ppTexts and reads as the empty m_szEmpty.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct LanguageTable
{
    internal char* m_pszCode;
    internal void* m_pLogger;
    internal uint m_nCount;
    internal char** m_ppTexts;
    internal char m_szEmpty;
}

/// <summary>
/// The native language manager behind CMLanguage. It fits the 16 bytes that CMLanguage allocates:
/// the folder of the language files at 0 and the loaded language at 8. Each language is a UTF-8
/// file "code.lng" with a line "number=text" per text; the chosen code is kept in "language.txt"
/// beside them.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal unsafe struct LanguageManager
{
    const string FileExtension = ".lng";
    const string ChosenLanguageFile = "language.txt";
    const string DefaultLanguage = "en";
    const uint NativeLanguageName = 1;

    char* m_pszPath;
    LanguageTable* m_pTable;

    internal static LanguageManager* Construct(LanguageManager* a)
    {
        a->m_pszPath = null;
        a->m_pTable = CreateTable(DefaultLanguage, new Dictionary<uint, string>(), null);
        return a;
    }

    internal char* GetString(LangSup.StringId id)
    {
        LanguageTable* table = m_pTable;
        if ((uint)id < table->m_nCount && table->m_ppTexts[(uint)id] != null)
            return table->m_ppTexts[(uint)id];
        return &table->m_szEmpty;
    }

    internal void Reset()
    {
        FreeTable(m_pTable);
        m_pTable = null;
        Marshal.FreeHGlobal((IntPtr)m_pszPath);
        m_pszPath = null;
    }

    internal void SetPath(char* pszPath)
    {
        Marshal.FreeHGlobal((IntPtr)m_pszPath);
        m_pszPath = (char*)Marshal.StringToHGlobalUni(new string(pszPath));
    }

    internal void SetLogger(void* pLogger)
    {
        m_pTable->m_pLogger = pLogger;
    }

    /// <summary>
    /// Loads the kept language, or English when none is kept or its file is missing, and returns
    /// the code loaded.
    /// </summary>
    internal char* LoadLanguage()
    {
        string code = DefaultLanguage;
        Dictionary<uint, string> texts = null;
        string chosen = FilePath(ChosenLanguageFile);
        if (File.Exists(chosen))
        {
            string kept = File.ReadAllText(chosen, Encoding.UTF8).Trim();
            texts = kept.Length > 0 ? ReadTexts(kept) : null;
            if (texts != null)
                code = kept;
            else
                Log("Language file for \"" + kept + "\" not found, using " + DefaultLanguage);
        }
        if (texts == null)
            texts = ReadTexts(code);
        if (texts == null)
        {
            Log("Language file " + FilePath(code + FileExtension) + " not found");
            texts = new Dictionary<uint, string>();
        }
        LanguageTable* table = CreateTable(code, texts, m_pTable->m_pLogger);
        FreeTable(m_pTable);
        m_pTable = table;
        return table->m_pszCode;
    }

    /// <summary>
    /// Keeps the code for the next LoadLanguage; the texts loaded now stay as they are.
    /// </summary>
    internal void SetCurrentLanguage(char* pszCode)
    {
        File.WriteAllText(FilePath(ChosenLanguageFile), new string(pszCode), new UTF8Encoding(false));
    }

    internal List<string> GetAvailableLanguages()
    {
        List<string> languages = new List<string>();
        string folder = FilePath("");
        if (Directory.Exists(folder))
        {
            foreach (string file in Directory.GetFiles(folder, "*" + FileExtension))
                languages.Add(Path.GetFileNameWithoutExtension(file));
        }
        languages.Sort(StringComparer.OrdinalIgnoreCase);
        return languages;
    }

    internal string GetNativeName(char* pszCode)
    {
        Dictionary<uint, string> texts = ReadTexts(new string(pszCode));
        string name;
        if (texts != null && texts.TryGetValue(NativeLanguageName, out name))
            return name;
        return "";
    }

    string FilePath(string fileName)
    {
        return (m_pszPath == null ? "" : new string(m_pszPath)) + fileName;
    }

    void Log(string message)
    {
        if (m_pTable == null || m_pTable->m_pLogger == null)
            return;
        fixed (char* pszMessage = message)
            ((delegate* unmanaged[Stdcall]<char*, void>)m_pTable->m_pLogger)(pszMessage);
    }

    /// <summary>
    /// Returns null when the language has no file. Lines that are not "number=text" are skipped.
    /// </summary>
    Dictionary<uint, string> ReadTexts(string code)
    {
        string file = FilePath(code + FileExtension);
        if (!File.Exists(file))
            return null;
        Dictionary<uint, string> texts = new Dictionary<uint, string>();
        foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
        {
            int separator = line.IndexOf('=');
            uint id;
            if (separator > 0 && uint.TryParse(line.Substring(0, separator).Trim(), out id))
                texts[id] = line.Substring(separator + 1);
        }
        return texts;
    }

    static LanguageTable* CreateTable(string code, Dictionary<uint, string> texts, void* pLogger)
    {
        uint count = 0;
        foreach (uint id in texts.Keys)
            count = Math.Max(count, id + 1);
        LanguageTable* table = (LanguageTable*)Marshal.AllocHGlobal(sizeof(LanguageTable));
        table->m_pszCode = (char*)Marshal.StringToHGlobalUni(code);
        table->m_pLogger = pLogger;
        table->m_nCount = count;
        table->m_ppTexts = (char**)Marshal.AllocHGlobal((int)(count * (uint)sizeof(char*)));
        table->m_szEmpty = '\0';
        for (uint i = 0; i < count; i++)
            table->m_ppTexts[i] = null;
        foreach (KeyValuePair<uint, string> text in texts)
            table->m_ppTexts[text.Key] = (char*)Marshal.StringToHGlobalUni(text.Value);
        return table;
    }

    static void FreeTable(LanguageTable* table)
    {
        if (table == null)
            return;
        for (uint i = 0; i < table->m_nCount; i++)
            Marshal.FreeHGlobal((IntPtr)table->m_ppTexts[i]);
        Marshal.FreeHGlobal((IntPtr)table->m_ppTexts);
        Marshal.FreeHGlobal((IntPtr)table->m_pszCode);
        Marshal.FreeHGlobal((IntPtr)table);
    }
}

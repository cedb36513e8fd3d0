using System;
using System.Web;

/// <summary>
/// Класс вспомогательных методов для работы с HTTP-запросами.
/// </summary>
public static class RequestHelper
{
    /// <summary>
    /// Преобразует параметр с указанным именем из строки запроса к указанному типу.
    /// </summary>
    /// <typeparam name="T">Целевой тип данных</typeparam>
    /// <param name="name">Имя параметра</param>
    /// <returns>
    /// Преобразованное к указанному типу значение параметра. 
    /// Если параметра в строке запроса нет — возвращается <i>default(<b>T</b>)</i>.
    /// </returns>
    /// <example>
    /// <c>
    /// string param1 = RequestHelper.ConvertParam{string}("param1");
    /// int? param2 = RequestHelper.ConvertParam{int?}("param2");
    /// TEnum param3 = RequestHelper.ConvertParam{TEnum}("param3");
    /// </c>
    /// </example>
    public static T ConvertParam<T>(string name)
    {
        // The presence flag is discarded, so a missing parameter and an unparsable one both yield
        // default(T).
        bool exist;
        return ConvertParam<T>(name, out exist);
    }

    /// <summary>
    /// Преобразует параметр с указанным именем из строки запроса к указанному типу.
    /// </summary>
    /// <typeparam name="T">Целевой тип данных</typeparam>
    /// <param name="name">Имя параметра</param>
    /// <param name="exist">Признак наличия у запроса параметра с указанным именем</param>
    /// <returns>Преобразованное к указанному типу значение параметра</returns>
    /// <example>
    /// <c>
    /// bool exist;
    /// string param1 = RequestHelper.ConvertParam{string}("param1", out exist);
    /// int? param2 = RequestHelper.ConvertParam{int?}("param2", out exist);
    /// TEnum param3 = RequestHelper.ConvertParam{TEnum}("param3", out exist);
    /// </c>
    /// </example>
    public static T ConvertParam<T>(string name, out bool exist)
    {
        // Outside an HTTP request this returns default(T) with exist false.
        if(HttpContext.Current == null || HttpContext.Current.Request == null)
        {
            exist = false;
            return default(T);
        }

        // Request.Params searches the query string, form, cookies and server variables.
        string value = HttpContext.Current.Request.Params[name];
        // An empty value counts as existing but still returns default(T).
        exist = value != null;

        if (string.IsNullOrEmpty(value))
            return default(T);
        
        try
        {
            // Nullable и перечисления преобразуются через свой базовый тип.
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            // Enum.Parse accepts names or numeric strings. ChangeType parses with the current
            // culture. Any conversion failure returns default(T) while exist stays true.
            return (T)(type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type));
        }
        catch
        {
            return default(T);
        }
    }

}

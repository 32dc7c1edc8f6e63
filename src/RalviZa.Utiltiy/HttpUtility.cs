/*
 * Builds URL query strings for page navigation.
 */
using System;
using System.Collections.Generic;

namespace RalviZa.Utiltiy
{
    public static class HttpUtility
    {
        /// <summary>
        /// 生成查询字符串 k=v&amp;k2=v2，每一部分都经过转义
        /// </summary>
        public static String URLQueryStringBuilder(IDictionary<String, String> parameters)
        {
            // Each key and value is escaped, so {query: "a&b"} gives query=a%26b; an empty
            // dictionary gives an empty string, and a null value throws.
            List<String> parts = new List<String>();
            foreach (KeyValuePair<String, String> parameter in parameters)
            {
                parts.Add(Uri.EscapeDataString(parameter.Key) + "=" + Uri.EscapeDataString(parameter.Value));
            }
            return String.Join("&", parts);
        }
    }
}

/*
 * A list of named command arguments that can be looked up by name.
 */
using System;
using System.Collections.Generic;

namespace RalviZa.Utiltiy.Command
{
    /// <summary>
    /// 命令参数列表，可按名称取参数
    /// </summary>
    public class CommandArgs : List<CommandArg>
    {
        public CommandArg this[String name]
        {
            get
            {
                // Returns the first argument with that name, or null when none matches.
                return Find((arg) => arg.Name == name);
            }
        }
    }
}

/*
 * A named value passed as a command parameter, either declared in XAML through the empty
 * constructor or built in code.
 */
using System;

namespace RalviZa.Utiltiy.Command
{
    /// <summary>
    /// 命令参数：名称和值
    /// </summary>
    public class CommandArg
    {
        /// <summary>
        /// XAML中声明参数时使用
        /// </summary>
        public CommandArg()
        {
        }

        public CommandArg(String name, Object value)
        {
            Name = name;
            Value = value;
        }

        public String Name { get; set; }

        public Object Value { get; set; }
    }
}

/*
 * Holds a user's identity, role, token and result fields, together with a static table mapping
 * role numbers to labels and the GrantType enum.
 */
using System.Collections.Generic;

namespace batch.App_Code
{
    public class User
    {
        public string userId { get; set; }

        public string nickname { get; set; }

        public string oid { get; set; }

        public int role { get; set; }

        public string organName { get; set; }

        public string token { get; set; }

        public string ip { get; set; }

        public string icon { get; set; }

        /// <summary>
        /// Each key is a distinct power of two, from 256 (2^8) to 268435456 (2^28), so no two keys
        /// share a bit.
        /// </summary>
        public readonly static Dictionary<int, string> agentServicer = new Dictionary<int, string>(){
            { 256,"代理业务员"},
            { 512,"代理业务主管"},
            { 1024,"业务员"},
            { 2048,"业务主管"},
            { 65536,"外部著录员"},
            { 131072,"著录员"},
            { 262144,"外部采编员"},
            { 524288,"采编员"},
            { 1048576,"外部质检员"},
            { 2097152,"质检员"},
            { 4194304,"数据经理"},
            { 8388608,"产品经理"},
            { 16777216,"技术运维员"},
            { 33554432,"系统管理员"},
            { 268435456,"超级管理员"},
        };

        public string message { get; set; }

        public string product { get; set; }

        public GrantType grantType { get; set; }

        public bool success { get; set; }

        public string shortName { get; set; }
    }
    /// <summary>
    /// The members take the implicit values 0 to 7 in declared order, so IP is 0 and WB is 7.
    /// Inserting a member in the middle renumbers every member after it.
    /// </summary>
    public enum GrantType
    {
        IP,
        OPENID,
        USERNAME,
        TOKEN,
        MAC_ADDR,
        QQ,
        WX,
        WB
    }
}

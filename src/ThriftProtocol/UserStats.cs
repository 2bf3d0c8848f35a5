/*
 * Holds a user's stats and reads and writes them as a Thrift struct. UserName, UserId and
 * LastLogin are required: Read throws if any is missing, and Write always sends them. The other
 * fields are optional. Their setters set flags in __isset, and Write sends an optional field only
 * when its flag is set. For a string field the value must also be non-null. Field IDs match
 * between Read and Write, and no field uses ID 5.
 */
using System;
using System.Linq;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftProtocol {
        [Serializable]
    public class UserStats : TAbstractBase, TBase {
        private string _mobageThumbnailUrl;
        private long _createdAt;
        private string _facebookId;
        private bool _completedTutorial;

        public UserStats() {
        }

        /// <summary>
        /// Sets the three required fields, which together are enough for a valid Write.
        /// </summary>
        public UserStats(string userName, long userId, long lastLogin) : this() {
            this.UserName = userName;
            this.UserId = userId;
            this.LastLogin = lastLogin;
        }

        public string UserName { get; set; }

        public long UserId { get; set; }

        public long LastLogin { get; set; }

        /// <summary>
        /// Setting this property, even to null, marks it as set. Write still skips it while it is
        /// null.
        /// </summary>
        public string MobageThumbnailUrl {
            get {
                return _mobageThumbnailUrl;
            }
            set {
                __isset.mobageThumbnailUrl = true;
                this._mobageThumbnailUrl = value;
            }
        }

        /// <summary>
        /// Because the flag is set by the setter, setting the value to 0 still sends it.
        /// </summary>
        public long CreatedAt {
            get {
                return _createdAt;
            }
            set {
                __isset.createdAt = true;
                this._createdAt = value;
            }
        }

        public string FacebookId {
            get {
                return _facebookId;
            }
            set {
                __isset.facebookId = true;
                this._facebookId = value;
            }
        }

        public bool CompletedTutorial {
            get {
                return _completedTutorial;
            }
            set {
                __isset.completedTutorial = true;
                this._completedTutorial = value;
            }
        }


        /// <summary>
        /// One flag per optional field, set only by the property setters. Read sets a flag only
        /// through those setters, for fields it received.
        /// </summary>
        public Isset __isset;
        [Serializable]
        public struct Isset {
            public bool mobageThumbnailUrl;
            public bool createdAt;
            public bool facebookId;
            public bool completedTutorial;
        }

        public void Read (TProtocol iprot) {
            // Local flags track the required fields, because their properties keep no isset flags.
            bool isset_userName = false;
            bool isset_userId = false;
            bool isset_lastLogin = false;
            TField field;
            iprot.ReadStructBegin();
            while (true)  {
                field = iprot.ReadFieldBegin();
                // A Stop field ends the struct, and the loop reads fields in whatever order they
                // arrive.
                if (field.Type == TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        // A field with a known ID but the wrong type is skipped rather than read,
                        // and its flag stays unset.
                        if (field.Type == TType.String) {
                            UserName = iprot.ReadString();
                            isset_userName = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I64) {
                            UserId = iprot.ReadI64();
                            isset_userId = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I64) {
                            LastLogin = iprot.ReadI64();
                            isset_lastLogin = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.String) {
                            MobageThumbnailUrl = iprot.ReadString();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.I64) {
                            CreatedAt = iprot.ReadI64();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.String) {
                            FacebookId = iprot.ReadString();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 8:
                        if (field.Type == TType.Bool) {
                            CompletedTutorial = iprot.ReadBool();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Unknown IDs, 5 among them, are skipped, so data from a newer sender still
                    // reads.
                    default: 
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // Missing required fields are checked only after the whole struct is read, and the
            // first one missing raises INVALID_DATA.
            if (!isset_userName)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_userId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_lastLogin)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("UserStats");
            oprot.WriteStructBegin(struc);
            // One TField is reused for every field, with its name, type and ID set again before
            // each write.
            TField field = new TField();
            field.Name = "userName";
            field.Type = TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            // The required fields are written whatever their values are. A null UserName goes
            // straight to WriteString.
            oprot.WriteString(UserName);
            oprot.WriteFieldEnd();
            field.Name = "userId";
            field.Type = TType.I64;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(UserId);
            oprot.WriteFieldEnd();
            field.Name = "lastLogin";
            field.Type = TType.I64;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(LastLogin);
            oprot.WriteFieldEnd();
            // An optional string is written only if it is both non-null and flagged as set.
            if (MobageThumbnailUrl != null && __isset.mobageThumbnailUrl) {
                field.Name = "mobageThumbnailUrl";
                field.Type = TType.String;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(MobageThumbnailUrl);
                oprot.WriteFieldEnd();
            }
            if (__isset.createdAt) {
                field.Name = "createdAt";
                field.Type = TType.I64;
                field.ID = 6;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(CreatedAt);
                oprot.WriteFieldEnd();
            }
            if (FacebookId != null && __isset.facebookId) {
                field.Name = "facebookId";
                field.Type = TType.String;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(FacebookId);
                oprot.WriteFieldEnd();
            }
            if (__isset.completedTutorial) {
                field.Name = "completedTutorial";
                field.Type = TType.Bool;
                field.ID = 8;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(CompletedTutorial);
                oprot.WriteFieldEnd();
            }
            // The Stop marker ends the field list, which is what Read's loop waits for.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Lists every field, optional ones included, whether or not they are flagged as set.
        /// </summary>
        public override string ToString() {
            StringBuilder __sb = new StringBuilder("UserStats(");
            __sb.Append("UserName: ");
            __sb.Append(UserName);
            __sb.Append(",UserId: ");
            __sb.Append(UserId);
            __sb.Append(",LastLogin: ");
            __sb.Append(LastLogin);
            __sb.Append(",MobageThumbnailUrl: ");
            __sb.Append(MobageThumbnailUrl);
            __sb.Append(",CreatedAt: ");
            __sb.Append(CreatedAt);
            __sb.Append(",FacebookId: ");
            __sb.Append(FacebookId);
            __sb.Append(",CompletedTutorial: ");
            __sb.Append(CompletedTutorial);
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}

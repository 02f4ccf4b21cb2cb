/*
 * Records the player's inputs during a battle as per-frame binary commands and plays them back
 * into MainGame. Recording starts with CreateNewReplay, which opens in-memory header and body
 * streams. One of the Create*Game methods then writes the header: data hash, random seed, a flag,
 * game type, decks, element growth and mode fields. While the game runs, the record methods append
 * commands tagged with game.frameId. Playback goes through ReadReplay, which reseeds the game,
 * rebuilds the match when the flag is 1, and indexes every command by frame ID in replayMap. Apply
 * is then called with each frame ID to run the stored commands. The recording and playing flags
 * choose which of these paths is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


namespace LogicModule
{
    public class ReplayManager
    {
        /// <summary>
        /// One decoded command; which of AgentID, intValue1, intValue2 and param are filled depends
        /// on cType, and the others keep their defaults.
        /// </summary>
        public class Frame
        {
            public UInt32 id = 0;
            public int AgentID = 0;
            public eContrlType cType = eContrlType.TurnAI;
            public int intValue1 = -1;
            public int intValue2 = -1;
            public int[] param;
        }

        /// <summary>
        /// Stored as one byte after the frame ID; the value decides which payload follows it in the
        /// stream.
        /// </summary>
        public enum eContrlType
        {
            TurnAI = 0,
            ActionTarget = 1,
            UseSkill = 2,
            UseSkillTarget = 3,
            UseSkillPosition = 4,
            UseItem = 5,
            SpecialAttack = 6,
            AutoFinish = 7,
        }

        /// <summary>
        /// Record methods write only while recording is set; Apply runs only while playing is set.
        /// </summary>
        private bool recording = false;
        private bool playing = false;

        private MainGame game = null;

        private Stream replayStream = null;
        private BinaryWriter replayWriter = null;

        private Stream headerStream = null;
        private BinaryWriter headerWriter = null;

        /// <summary>
        /// 同一个关卡使用复活币的次数
        /// </summary>
        public int reviveTime = 0;

        /// <summary>
        /// Maps a frame ID to all commands read for that frame, in stream order; ReadReplay builds
        /// it.
        /// </summary>
        private Dictionary<uint, List<Frame>> replayMap;

        public ReplayManager(MainGame _game)
        {
            game = _game;
        }

        public static byte[] Compress(byte[] rawData)
        {
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true so the MemoryStream stays usable after the gzip stream closes, and
            // closing it first flushes the compressed data before ToArray copies it.
            using (System.IO.Compression.GZipStream compressedzipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true))
            {
                compressedzipStream.Write(rawData, 0, rawData.Length);
                compressedzipStream.Close();
            }
            return ms.ToArray();
        }

        public static byte[] Decompress(byte[] zippedData)
        {
            MemoryStream ms = new MemoryStream(zippedData);
            System.IO.Compression.GZipStream compressedzipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress);
            MemoryStream outBuffer = new MemoryStream();
            byte[] block = new byte[1024];
            // Reads 1024-byte blocks until Read returns 0, since the decompressed size is not
            // known in advance.
            while (true)
            {
                int bytesRead = compressedzipStream.Read(block, 0, block.Length);
                if (bytesRead <= 0)
                    break;
                else
                    outBuffer.Write(block, 0, bytesRead);
            }
            compressedzipStream.Close();
            return outBuffer.ToArray();
        }

        /// <summary>
        /// 获取Replay Server格式Base64串
        /// </summary>
        public string GetReplayServerBase64()
        {
            Stream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            /// 写入头
            writer.Write(CRC32.mergeCRC32(0, DataManager.Instance.GameDataHash));
            /// 写入随机数种子
            writer.Write(game.rndSeed);
            /// 写入标记,必须为0
            writer.Write(0);
            // Only the command body follows the hash, seed and flag 0; flag 0 makes ReadReplay
            // skip the client header section and read frames straight away.
            replayStream.Seek(0, 0);
            byte[] byData2 = new byte[replayStream.Length];
            int result = replayStream.Read(byData2, 0, (int)replayStream.Length);
            writer.Write(byData2);
            stream.Seek(0, 0);
            byte[] byData = new byte[stream.Length];
            result = stream.Read(byData, 0, (int)stream.Length);
            return Convert.ToBase64String(byData);
        }
        /// <summary>
        /// 加载录像
        /// </summary>
        public bool LoadReplayByBase64(string _base64)
        {
            return ReadReplay(Convert.FromBase64String(_base64));
        }

        public bool LoadFile(string path)
        {
            // Reads the whole file into memory and hands the bytes to ReadReplay.
            FileStream fs = new FileStream(path, FileMode.Open);
            if (fs != null)
            {
                byte[] replays = new byte[fs.Length];
                fs.Read(replays, 0, (int)fs.Length);
                fs.Close();
                return ReadReplay(replays);
            }
            return false;
        }

        public bool SaveFile(string path)
        {
            FileStream fs = new FileStream(path, FileMode.Create);
            if (fs != null)
            {
                // Writes the header stream and then the body stream back to back, which is the
                // flag-1 layout ReadReplay expects.
                headerStream.Seek(0, SeekOrigin.Begin);
                byte[] byData = new byte[headerStream.Length];
                headerStream.Read(byData, 0, (int)headerStream.Length);
                fs.Write(byData, 0, byData.Length);
                replayStream.Seek(0, SeekOrigin.Begin);
                byData = new byte[replayStream.Length];
                replayStream.Read(byData, 0, (int)replayStream.Length);
                fs.Write(byData, 0, byData.Length);
                fs.Close();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces any earlier streams; it must come before the Create*Game calls, because their
        /// header writes use headerWriter.
        /// </summary>
        public void CreateNewReplay()
        {
            headerStream = new MemoryStream();
            headerWriter = new BinaryWriter(headerStream);
            replayStream = new MemoryStream();
            replayWriter = new BinaryWriter(replayStream);

            recording = true;
            playing = false;
        }

		/// <summary>
		/// Writes the header part shared by all game types, in an order ReadReplay must mirror:
		/// hash, seed, flag 1, game type byte, card count, each card, then one value per
		/// elementPower entry.
		/// </summary>
		public void InitReplayStream(ArrayList playerCards)
		{
			/// 写入头
			headerWriter.Write(CRC32.mergeCRC32(0, DataManager.Instance.GameDataHash));
			/// 写入随机数种子
			headerWriter.Write(game.rndSeed);
			/// 写入标记信息，不是Server端的录像
			headerWriter.Write(1);
			/// 写入游戏类型
			headerWriter.Write((byte)game.gameType);
			/// 写入我方的牌组信息
			int playerCardsCount = playerCards.Count;
			headerWriter.Write(playerCardsCount);
			foreach (SAgentInfo aInfo in playerCards)
			{
				aInfo.WriteStream(headerWriter);
			}

			// 写入元素成长
			for (int i = 0; i < game.elementPower.Length; ++i)
			{
				// ReadReplay reads back exactly game.elementPower.Length ints, so the array length
				// must match between recording and playback.
				headerWriter.Write(game.elementPower[i]);
			}
		}

        public void CreateBossGame(ArrayList playerCards, SAgentInfo friendCard, int _BossCardID, Int64 BossHealth, int BossEnhance)
        {
            // Does nothing unless CreateNewReplay has started a recording.
            if (!recording)
            {
                return;
            }

			InitReplayStream(playerCards);
			/// 写入援助的牌组信息
			if (friendCard != null && friendCard.cardID != 0)
			{
				// A bool comes before the friend card so the reader knows whether one follows; a
				// friend with cardID 0 counts as absent.
				headerWriter.Write(true);
				friendCard.WriteStream(headerWriter);
			}
			else
			{
				headerWriter.Write(false);
			}
            /// 写入No
            headerWriter.Write(_BossCardID);
            /// 写入Boss血量
            headerWriter.Write(BossHealth);
            /// 写入Boss血量倍数增加
            headerWriter.Write(BossEnhance);
        }

        public void CreatePvEGame(ArrayList playerCards, SAgentInfo friendCard, int mapID)
        {
            if (!recording)
            {
                return;
            }

			InitReplayStream(playerCards);
			/// 写入援助的牌组信息
			if (friendCard != null && friendCard.cardID != 0)
			{
				headerWriter.Write(true);
				friendCard.WriteStream(headerWriter);
			}
			else
			{
				headerWriter.Write(false);
			}
            /// 写入当前副本ID
            headerWriter.Write(mapID);
        }

        /// <summary>
        /// PvP headers carry no friend flag; an opponent count and the opponents' cards follow the
        /// common part instead.
        /// </summary>
        public void CreatePvPGame(ArrayList playerCards, ArrayList OpponentItems)
        {
            if (!recording)
            {
                return;
            }

			InitReplayStream(playerCards);
			/// 写入对方的队长卡组信息
			int OpponentItemsCount = OpponentItems.Count;
			headerWriter.Write(OpponentItemsCount);
			foreach (SAgentInfo aInfo in OpponentItems)
			{
				aInfo.WriteStream(headerWriter);
			}
        }
        /// <summary>
        /// Parses a replay, then reseeds the game, rebuilds the match for client replays, and
        /// indexes the frames; it returns true once the stream has been read.
        /// </summary>
        public bool ReadReplay(byte[] _replay)
        {
            BinaryReader reader = null;
            reader = new BinaryReader(new MemoryStream(_replay));
            int md5 = reader.ReadInt32();

            Log.WriteLine("Client Hash: " + md5.ToString("X"), ConsoleColor.Yellow);

            // A hash mismatch is only logged, and parsing carries on.
            if (md5 != CRC32.mergeCRC32(0, DataManager.Instance.GameDataHash))
            {
                Log.WriteLine("Hash Error! Server hash = " + CRC32.mergeCRC32(0, DataManager.Instance.GameDataHash).ToString("X"), ConsoleColor.Red);
            }

            int seed = reader.ReadInt32();
            // The seed is applied before the match is rebuilt, so the rebuilt game draws the same
            // random sequence as the recorded one.
            game.ResetRandomSeed(seed);
            // Flag 1 marks a client header with game type and decks; any other flag leaves those
            // out, and the frames begin right after it.
            int flag = reader.ReadInt32();
            /// 先判断是否客户端自己生成的Replay
            if (flag == 1)
            {
                MainGame.EGameStyle gt = (MainGame.EGameStyle)reader.ReadByte();
                int playerCardsCount = reader.ReadInt32();
                vectorAgentInfos pCards = new vectorAgentInfos();
                for (int i = 0; i < playerCardsCount; ++i)
                {
                    SAgentInfo aInfo = new SAgentInfo();
                    aInfo.ReadStream(reader);
                    pCards.Add(aInfo);
                }

                for (int i = 0; i < game.elementPower.Length; ++i)
                {
                    game.elementPower[i] = reader.ReadInt32();
                }

                // Each case reads its mode fields in the order the matching Create*Game method
                // wrote them, then has the game rebuild that match.
                switch (gt)
                {
                    case MainGame.EGameStyle.eGameStyle_PvE:
                        {
                            /// 读取援助队长卡组信息
                            SAgentInfo seconds = null;
                            bool hasCard = reader.ReadBoolean();
                            if (hasCard)
                            {
                                seconds = new SAgentInfo();
                                seconds.ReadStream(reader);
                            }

                            int mapID = reader.ReadInt32();

                            game.CreatePVEGame(pCards, seconds, mapID);
                        }
                        break;
                    case MainGame.EGameStyle.eGameStyle_PvP:
                        {
                            /// 读取对方副本信息
                            playerCardsCount = reader.ReadInt32();
                            vectorAgentInfos oCards = new vectorAgentInfos();
                            for (int i = 0; i < playerCardsCount; ++i)
                            {
                                SAgentInfo aInfo = new SAgentInfo();
                                aInfo.ReadStream(reader);
                                oCards.Add(aInfo);
                            }
                            game.CreatePVPGame(pCards, oCards);
                        }
                        break;
                    case MainGame.EGameStyle.eGameStyle_Boss:
                        {
                            /// 读取援助队长卡组信息
                            SAgentInfo seconds = null;
                            bool hasCard = reader.ReadBoolean();
                            if (hasCard)
                            {
                                seconds = new SAgentInfo();
                                seconds.ReadStream(reader);
                            }
                            /// 读取BossCard
                            int BossCardID = reader.ReadInt32();
                            /// 读取Boss血量
                            Int64 BossHealth = reader.ReadInt64();
                            /// 读取Boss血量倍数增加
                            int BossEnhance = reader.ReadInt32();
                            game.CreateBossGame(pCards, seconds, BossCardID, BossHealth, BossEnhance);
                        }
                        break;
                }
                // 读完了，结束录像中录制的过程
                recording = false;
            }

            // A fresh map replaces any earlier one, so reading another replay discards the
            // previous frames.
            replayMap = new Dictionary<uint, List<Frame>>();

            // Recording is still set here only when no client header was read; the remaining
            // command bytes are copied into replayWriter so the current recording holds the same
            // commands, and the position is restored to parse them.
            if (recording)
            {
                /// 最后结尾记录录像是正在读取的录像，最好前面的录像保证的正确性! 要不影响校验检查
                Int64 pos = reader.BaseStream.Position;
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    /// 写入录像文件
                    replayWriter.Write(reader.ReadByte());
                }
                reader.BaseStream.Seek(pos, 0);
            }

            // Each command is a UInt32 frame ID, a type byte and a type-specific payload; the
            // sizes read here must mirror the record methods, e.g. ActionTarget is an agent byte,
            // a target byte and a 4-byte power.
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                Frame frame = new Frame();
                frame.id = reader.ReadUInt32();
                frame.cType = (eContrlType)reader.ReadByte();
                switch (frame.cType)
                {
                    case eContrlType.TurnAI:
                        frame.AgentID = reader.ReadByte();
                        // The recorded bool becomes 1 for AI control and 0 for player control.
                        frame.intValue1 = reader.ReadBoolean() ? 1 : 0;
                        break;
                    case eContrlType.ActionTarget:
                        frame.AgentID = reader.ReadByte();
                        frame.intValue1 = reader.ReadByte();
                        frame.intValue2 = reader.ReadInt32();
                        break;
                    case eContrlType.UseSkill:
                        frame.AgentID = reader.ReadByte();
                        frame.intValue1 = reader.ReadInt32();
                        break;
                    case eContrlType.UseSkillTarget:
                        frame.AgentID = reader.ReadByte();
                        frame.intValue1 = reader.ReadInt32();
                        frame.intValue2 = reader.ReadByte();
                        // The target count is one byte, so at most 255 targets, each stored as a
                        // single byte.
                        frame.param = new int[frame.intValue2];
                        for (int i = 0; i < frame.intValue2; ++i)
                        {
                            frame.param[i] = reader.ReadByte();
                        }
                        break;
                    case eContrlType.UseSkillPosition:
                        frame.AgentID = reader.ReadByte();
                        frame.intValue1 = reader.ReadInt32();
                        break;
                    case eContrlType.UseItem:
                        // UseItem has no payload; each one read raises reviveTime, which Apply
                        // lowers again as it replays them.
                        ++reviveTime;
                        break;
                    case eContrlType.SpecialAttack:
                        frame.AgentID = reader.ReadByte();
                        break;
                    case eContrlType.AutoFinish:
                        break;
                }

                // Commands sharing a frame ID keep their stream order in the list.
                if (!replayMap.ContainsKey(frame.id))
                {
                    replayMap[frame.id] = new List<Frame>();
                }
                replayMap[frame.id].Add(frame);
            }
            // Playback is switched on only after the whole stream has been indexed.
            playing = true;
            reader.Close();
            return true;
        }

        public void recordTurnAI(int agentID, bool _is)
        {
            // Each record method writes nothing while not recording or after the game has ended,
            // so commands after the end never reach the stream.
            if (!recording || game.gameEnd)
            {
                return;
            }
            replayWriter.Write(game.frameId);
            replayWriter.Write((byte)((int)eContrlType.TurnAI));
            // Agent IDs are cast to byte, keeping only the low 8 bits, so only IDs from 0 to 255
            // replay to the same agent.
            replayWriter.Write((byte)agentID);
            replayWriter.Write(_is);
            Log.WriteLine(" frameID: " + game.frameId + " User agent: " + agentID + " TurnAI", ConsoleColor.Yellow);
        }

        public void recordActionTarget(int agentID, int targetID, int power)
        {
            if (!recording || game.gameEnd)
            {
                return;
            }
            replayWriter.Write(game.frameId);
            replayWriter.Write((byte)((int)eContrlType.ActionTarget));
            replayWriter.Write((byte)agentID);
            replayWriter.Write((byte)targetID);
            // Power is written as a full 4-byte int, matching the ReadInt32 on load.
            replayWriter.Write(power);
            Log.WriteLine(" frameID: " + game.frameId + " User agent: " + agentID + " ActionTarget", ConsoleColor.Yellow);
        }

        public void recordUseSkill(int agentID, int skillID)
        {
            if (!recording || game.gameEnd)
            {
                return;
            }
            replayWriter.Write(game.frameId);
            replayWriter.Write((byte)((int)eContrlType.UseSkill));
            replayWriter.Write((byte)agentID);
            replayWriter.Write(skillID);
            Log.WriteLine(" frameID: " + game.frameId + " User agent: " + agentID + " UseSkill", ConsoleColor.Yellow);
        }

        /// <summary>
        /// Recorded as UseSkillTarget rather than UseSkill; the target count goes before the IDs so
        /// the reader knows how many to read.
        /// </summary>
        public void recordUseSkill(int agentID, int skillID, int[] targetID)
        {
            if (!recording || game.gameEnd)
            {
                return;
            }
            replayWriter.Write(game.frameId);
            replayWriter.Write((byte)((int)eContrlType.UseSkillTarget));
            replayWriter.Write((byte)agentID);
            replayWriter.Write(skillID);
            replayWriter.Write((byte)targetID.Length);
            foreach (int id in targetID)
            {
                replayWriter.Write((byte)id);
            }
            Log.WriteLine(" frameID: " + game.frameId + " User agent: " + agentID + " UseSkillTarget", ConsoleColor.Yellow);
        }

        public void recordSpecialAttack(int agentID)
        {
            if (!recording || game.gameEnd)
            {
                return;
            }
            replayWriter.Write(game.frameId);
            replayWriter.Write((byte)((int)eContrlType.SpecialAttack));
            replayWriter.Write((byte)agentID);
            Log.WriteLine(" frameID: " + game.frameId + " User Special Attack ", ConsoleColor.Yellow);
        }

        public void recordUseItem()
        {
            if (!recording || game.gameEnd)
            {
                return;
            }
            replayWriter.Write(game.frameId);
            replayWriter.Write((byte)((int)eContrlType.UseItem));
            Log.WriteLine(" frameID: " + game.frameId + " User UseItem ", ConsoleColor.Yellow);
        }

        public void recordAutoFinish()
        {
            if (!recording || game.gameEnd)
            {
                return;
            }
            replayWriter.Write(game.frameId);
            replayWriter.Write((byte)((int)eContrlType.AutoFinish));
            Log.WriteLine(" frameID: " + game.frameId + " User Auto Finish ", ConsoleColor.Yellow);
        }

        /// <summary>
        /// Returns null while recording or when the frame has no commands; otherwise it returns the
        /// list held in replayMap.
        /// </summary>
        public List<Frame> readFrame(UInt32 frameID)
        {
            if (recording)
            {
                return null;
            }

            if (replayMap.ContainsKey(frameID))
            {
                return replayMap[frameID];
            }
            return null;
        }


        /// <summary>
        /// Runs each command stored for frameID against team 0; it returns false when not playing
        /// or when a target cannot be found, which skips the rest of that frame's commands.
        /// </summary>
        public bool Apply(UInt32 frameID)
        {
            if (!playing)
            {
                return false;
            }

            if (replayMap.ContainsKey(frameID))
            {
                List<Frame> ltFrames = replayMap[frameID];
                foreach (Frame frame in ltFrames)
                {
                    Agent ag = null;
                    // The assistant agent is matched by its id; otherwise AgentID is used as an
                    // index into team 0's agents list.
                    if (game.teams[0].assistantAgent != null && game.teams[0].assistantAgent.id == frame.AgentID)
                    {
                        ag = game.teams[0].assistantAgent;
                    }
                    else
                    {
                        ag = game.teams[0].agents[frame.AgentID];
                    }
                    // UseSkill and UseSkillPosition have no case here, so for them only the log
                    // line runs.
                    switch (frame.cType)
                    {
                        case eContrlType.TurnAI:
                            if (frame.intValue1 != 0)
                            {
                                ag.ChangeControlType(ControlType.AI);
                            }
                            else
                            {
                                ag.ChangeControlType(ControlType.Player);
                            }
                            break;
                        case eContrlType.ActionTarget:
                            Agent ag2 = game.GetAgent(frame.intValue1);
                            if (ag2 == null)
                            {
                                Log.WriteLine("ReplayError frameID: " + frameID + " ActionTarget agent is null!", ConsoleColor.Red);
                                return false;
                            }
                            // The recorded power from intValue2 goes in as the fourth argument,
                            // with no skill.
                            game.AgentMakeMove(ag, new Agent[1] { ag2 }, 0, frame.intValue2, 0);
                            break;
                        case eContrlType.UseSkillTarget:
                            // A frame with no targets makes no move.
                            if (frame.param != null && frame.intValue2 > 0)
                            {
                                Agent[] ag2s = new LogicModule.Agent[frame.intValue2];
                                for (int i = 0; i < frame.intValue2; ++i)
                                {
                                    ag2s[i] = game.GetAgent(frame.param[i]);
                                    if (ag2s[i] == null)
                                    {
                                        Log.WriteLine("ReplayError frameID: " + frameID + " ActionTarget agent is null!", ConsoleColor.Red);
                                        return false;
                                    }
                                }
                                // The skill ID from intValue1 goes in as the third argument, with
                                // power 0.
                                game.AgentMakeMove(ag, ag2s, frame.intValue1, 0, 0);
                            }
                            break;
                        case eContrlType.UseItem:
                            // Takes back the count that ReadReplay added for this UseItem, without
                            // going below zero.
                            if (reviveTime > 0)
                                --reviveTime;
                            break;
                        case eContrlType.SpecialAttack:
                            game.UseSpecialAttack(ag);
                            break;
                        case eContrlType.AutoFinish:
                            break;
                    }

                    Log.WriteLine(" frameID: " + frameID + " User " + frame.cType.ToString(), ConsoleColor.Yellow);
                }
            }
            return true;
        }
    }
}

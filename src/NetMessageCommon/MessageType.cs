/*
 * Assigns the integer identifiers that the program's networked parts exchange, and marks them for
 * protobuf-net so each name maps to a fixed number on the wire. The numbers are split into bands:
 * 1-499, 500-999, 1000-1999, 2000-2999, 8000-8999 and 9000-9999. Each band is bracketed by a pair
 * of MIN/MAX members that hold its end values rather than naming a message. Members are not
 * declared in numeric order, and two of them sit in a region whose band their number lies outside,
 * so the number decides which band a member belongs to, not the region or the position. All values
 * are distinct, and C# would accept a repeated value without complaint, so any new member needs a
 * number checked against the whole enum.
 */
namespace NetMessageCommon
{
    /// <summary>
    /// The explicit Name on ProtoContract fixes the schema name independently of the C# identifier.
    /// Every member's ProtoEnum attribute repeats that member's own identifier and number exactly,
    /// so the C# constant and the serialized value agree. Renumbering a member changes what goes on
    /// the wire, and peers built against the old number no longer match it.
    /// </summary>
    [ProtoBuf.ProtoContract( Name = @"MessageType" )]
    public enum MessageType
    {

        /// <summary>
        /// Zero is what default(MessageType) yields in C# and what an unset protobuf enum field
        /// decodes to, so a message whose type was never assigned shows up as UNDEFINE. Zero lies
        /// below every band, including 1-499.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"UNDEFINE", Value = 0 )]
        UNDEFINE = 0,
        #region CG(500-999)

        /// <summary>
        /// This member and the next mark the ends of the 500-999 band and name no message. A value
        /// v falls in the band when 500 &lt;= v &lt;= 999. For example, CG_LOGIN at 505 is inside
        /// it and GC_PROMPT at 15 is not. Giving 500 or 999 to a real message would give it the
        /// same number as a marker.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_MESSAGE_BASE_MIN_HALL", Value = 500 )]
        CG_MESSAGE_BASE_MIN_HALL = 500,
        /// <summary>
        /// The highest real number in this band is GC_MTA_REPORTER at 700, so no member takes 701
        /// through 998.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_MESSAGE_BASE_MAX_HALL", Value = 999 )]
        CG_MESSAGE_BASE_MAX_HALL = 999,

        /// <summary>
        /// 测试连线
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_TEST", Value = 501 )]
        CG_TEST = 501,

        /// <summary>
        /// 对CG_TEST的回复
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_TEST", Value = 502 )]
        GC_TEST = 502,

        /// <summary>
        /// 注册账号
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_REGISTER", Value = 503 )]
        CG_REGISTER = 503,

        /// <summary>
        /// 注册结果
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_REGISTER", Value = 504 )]
        GC_REGISTER = 504,

        /// <summary>
        /// 请求登录
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_LOGIN", Value = 505 )]
        CG_LOGIN = 505,

        /// <summary>
        /// 登录结果
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_LOGIN", Value = 506 )]
        GC_LOGIN = 506,

        /// <summary>
        /// 请求房间列表
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_ROOM_LIST", Value = 507 )]
        CG_ROOM_LIST = 507,

        /// <summary>
        /// 发送房间列表
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ROOM_LIST", Value = 508 )]
        GC_ROOM_LIST = 508,

        /// <summary>
        /// CG_ENTER_ROOM at 509 and GC_ENTER_ROOM at 510 share a suffix with GW_ENTER_ROOM at 2005
        /// and WG_ENTER_ROOM at 2006 in the 2000-2999 band. The two bands are numbered
        /// independently of each other.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_ENTER_ROOM", Value = 509 )]
        CG_ENTER_ROOM = 509,

        /// <summary>
        /// Number 510, one above the CG_ member with the same suffix.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ENTER_ROOM", Value = 510 )]
        GC_ENTER_ROOM = 510,

        /// <summary>
        /// No member is named GC_SELECT_TABLE. The next number, 512, belongs to
        /// GC_TABLE_DETAIL_INFO. After 514 the numbering jumps to GC_EXCEPTION at 533, and no
        /// member takes 515 through 532.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_SELECT_TABLE", Value = 511 )]
        CG_SELECT_TABLE = 511,

        /// <summary>
        /// 房间内桌子信息
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_TABLE_DETAIL_INFO", Value = 512 )]
        GC_TABLE_DETAIL_INFO = 512,

        /// <summary>
        /// 客户端请求的定位
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_SIT_DOWN", Value = 513 )]
        CG_SIT_DOWN = 513,

        /// <summary>
        /// 定位结果
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SIT_DOWN", Value = 514 )]
        GC_SIT_DOWN = 514,

        /// <summary>
        /// 系统异常
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_EXCEPTION", Value = 533 )]
        GC_EXCEPTION = 533,

        /// <summary>
        /// 管理员调试指令
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_GM", Value = 537 )]
        CG_GM = 537,

        /// <summary>
        /// 同步数值
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ATTRIBUTE_SYNC", Value = 538 )]
        GC_ATTRIBUTE_SYNC = 538,

        /// <summary>
        /// 游戏Server已经创建游戏Room
        /// 游戏Client可以连接游戏Server开始游戏
        /// 目前通过GC_SIT_DOWN中带的数据同步
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_GAME_SERVER_READY", Value = 543 )]
        GC_GAME_SERVER_READY = 543,

        /// <summary>
        /// 游戏Clent已经完成初始化（场景加载）
        /// 目前通过GC_SIT_DOWN中带的数据同步
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_GAME_CLIENT_READY", Value = 544 )]
        CG_GAME_CLIENT_READY = 544,

        /// <summary>
        /// 大厅同步基本信息
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ACCOUNT_INFO", Value = 550 )]
        GC_ACCOUNT_INFO = 550,

        /// <summary>
        /// CG_TOKEN_LOGIN at 551 and GC_TOKEN_LOGIN at 552 have name-mates GW_TOKEN_LOGIN at 2013
        /// and WG_TOKEN_LOGIN at 2014. The gap between 551 and 2013 does not recur between other
        /// pairs, so no fixed offset turns a number here into its counterpart.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_TOKEN_LOGIN", Value = 551 )]
        CG_TOKEN_LOGIN = 551,

        /// <summary>
        /// Number 552. Just above it, GC_ACCOUNT_INFO takes 550. Of 545 through 549, only 546 is
        /// taken, by GC_SYNC_CACHED_MESSAGE, which is declared in the 1-499 region.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_TOKEN_LOGIN", Value = 552 )]
        GC_TOKEN_LOGIN = 552,

        /// <summary>
        /// CG_CUR_POSITION
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_CUR_POSITION", Value = 553 )]
        CG_CUR_POSITION = 553,

        /// <summary>
        /// GC_CUR_POSITION
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_CUR_POSITION", Value = 554 )]
        GC_CUR_POSITION = 554,

        /// <summary>
        /// No GC_LEAVE_ROOM exists here, while the 2000-2999 band has both GW_LEAVE_ROOM and
        /// WG_LEAVE_ROOM. No member takes 555 or 557.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_LEAVE_ROOM", Value = 556 )]
        CG_LEAVE_ROOM = 556,

        /// <summary>
        /// 匹配战局
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_MATCH_GAME", Value = 558 )]
        CG_MATCH_GAME = 558,

        /// <summary>
        /// GC_GAME_END at 560 sits between CG_MATCH_GAME at 558 and GC_HEAD_ICON_ID at 567. No
        /// member takes 559 or 561 through 566.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_GAME_END", Value = 560 )]
        GC_GAME_END = 560,

        /// <summary>
        /// Number 567. The numbers 570 through 572 and 574 carry no member, and 573 is taken by
        /// GC_NICK_NAME, which is declared in the 1-499 region.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_HEAD_ICON_ID", Value = 567 )]
        GC_HEAD_ICON_ID = 567,


        /// <summary>
        /// CG_CANCEL_MATCH_GAME at 568 and GC_CANCEL_MATCH_GAME at 569 match GW_CANCEL_MATCH_GAME
        /// at 2020 and WG_CANCEL_MATCH_GAME at 2021 by name. Here the CG_ member is even, while
        /// CG_TEST at 501 is odd, so parity says nothing about which prefix a number carries.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_CANCEL_MATCH_GAME", Value = 568 )]
        CG_CANCEL_MATCH_GAME = 568,

        [ProtoBuf.ProtoEnum( Name = @"GC_CANCEL_MATCH_GAME", Value = 569 )]
        GC_CANCEL_MATCH_GAME = 569,

        /// <summary>
        /// GC_QUERY_GLOBAL_GAME_INFO at 575 and GC_QUERY_SERVICE_INFO at 576 have no CG_
        /// counterparts in this enum. The first has GW_ and WG_ name-mates at 2028 and 2029.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_QUERY_GLOBAL_GAME_INFO", Value = 575 )]
        GC_QUERY_GLOBAL_GAME_INFO = 575,

        /// <summary>
        /// Number 576. No member takes 577, and the numbering continues with CG_SUBMIT_CLIENT_INFO
        /// at 578.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_QUERY_SERVICE_INFO", Value = 576 )]
        GC_QUERY_SERVICE_INFO = 576,

        /// <summary>
        /// 上传客户端信息
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_SUBMIT_CLIENT_INFO", Value = 578 )]
        CG_SUBMIT_CLIENT_INFO = 578,

        /// <summary>
        /// 雀神商城
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_REQUEST_ITEM_LIST", Value = 579 )]
        CG_REQUEST_ITEM_LIST = 579,

        /// <summary>
        /// Number 580, directly after CG_REQUEST_ITEM_LIST at 579, whose comment names the shop.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SHOP_ITEM_ID_LIST", Value = 580 )]
        GC_SHOP_ITEM_ID_LIST = 580,

        /// <summary>
        /// This GC_ member has the odd number 581, and the CG_ member with the related name,
        /// CG_QUERY_MATCH_GAME_PROGRESSING, is also odd at 583. WG_MATCH_GAME_PROGRESSING at 2031
        /// shares its suffix.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_MATCH_GAME_PROGRESSING", Value = 581 )]
        GC_MATCH_GAME_PROGRESSING = 581,

        /// <summary>
        /// Shares its suffix with WG_COMPETITION_RESULT at 2032.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_COMPETITION_RESULT", Value = 582 )]
        GC_COMPETITION_RESULT = 582,

        /// <summary>
        /// Number 583, two above GC_MATCH_GAME_PROGRESSING. Its name-mate in the 2000-2999 band is
        /// GW_QUERY_MATCH_GAME_PROGRESSING at 2033.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_QUERY_MATCH_GAME_PROGRESSING", Value = 583 )]
        CG_QUERY_MATCH_GAME_PROGRESSING = 583,

        /// <summary>
        /// GC_SYSTEM_ERROR_INFO at 584 and the following GC_SYSTEM_NOTIFICATION at 585 are separate
        /// numbers from GC_EXCEPTION at 533. Each has a WG_ name-mate, at 2034 and 2035.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SYSTEM_ERROR_INFO", Value = 584 )]
        GC_SYSTEM_ERROR_INFO = 584,

        /// <summary>
        /// Number 585. WG_SYSTEM_NOTIFICATION at 2035 carries the same suffix.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SYSTEM_NOTIFICATION", Value = 585 )]
        GC_SYSTEM_NOTIFICATION = 585,

        /// <summary>
        /// GC_SYNC_ITEM_INFO at 586 shares its suffix with WG_SYNC_ITEM_INFO at 2039. There is no
        /// CG_ member of that name.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SYNC_ITEM_INFO", Value = 586 )]
        GC_SYNC_ITEM_INFO = 586,


        /// <summary>
        /// CG_BUY_ITEM at 587 and GC_BUY_ITEM at 588 are followed by the item-use pair at 589 and
        /// 590. No member takes 591 or 592, and numbering resumes at 593.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_BUY_ITEM", Value = 587 )]
        CG_BUY_ITEM = 587,

        /// <summary>
        /// Number 588, one above CG_BUY_ITEM.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_BUY_ITEM", Value = 588 )]
        GC_BUY_ITEM = 588,

        //使用商品（给其他玩家使用）
        [ProtoBuf.ProtoEnum( Name = @"CG_USE_ITEM", Value = 589 )]
        CG_USE_ITEM = 589,

        /// <summary>
        /// Number 590, one above CG_USE_ITEM.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_USE_ITEM", Value = 590 )]
        GC_USE_ITEM = 590,

        /// <summary>
        /// CG_USE_PRIVATECARD at 593 and GC_USE_PRIVATECARD at 594 have no GW_ or WG_ members with
        /// the same suffix.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_USE_PRIVATECARD", Value = 593 )]
        CG_USE_PRIVATECARD = 593,

        [ProtoBuf.ProtoEnum( Name = @"GC_USE_PRIVATECARD", Value = 594 )]
        GC_USE_PRIVATECARD = 594,


        /// <summary>
        /// CG_EXCHANGE_CD_KEY at 595 and GC_EXCHANGE_CD_KEY at 596 match GW_EXCHANGE_CD_KEY at 2050
        /// and WG_EXCHANGE_CD_KEY at 2051 by name.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_EXCHANGE_CD_KEY", Value = 595 )]
        CG_EXCHANGE_CD_KEY = 595,

        [ProtoBuf.ProtoEnum( Name = @"GC_EXCHANGE_CD_KEY", Value = 596 )]
        GC_EXCHANGE_CD_KEY = 596,

        /// <summary>
        /// CG_GET_MISSION_REWARD at 597 and GC_GET_MISSION_REWARD at 598 have no GW_ or WG_
        /// counterparts in this enum.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_GET_MISSION_REWARD", Value = 597 )]
        CG_GET_MISSION_REWARD = 597,

        [ProtoBuf.ProtoEnum( Name = @"GC_GET_MISSION_REWARD", Value = 598 )]
        GC_GET_MISSION_REWARD = 598,

        /// <summary>
        /// GC_SUBMIT_CLIENT_INFO takes 599, although CG_SUBMIT_CLIENT_INFO is 578, and 578 + 1 =
        /// 579 is CG_REQUEST_ITEM_LIST. A name pair need not be adjacent, so a reply cannot be
        /// found by adding one to a request's number.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SUBMIT_CLIENT_INFO", Value = 599 )]
        GC_SUBMIT_CLIENT_INFO = 599,


        /// <summary>
        /// 广播对局数据信息
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_MATCH_GAME_INFO", Value = 600 )]
        GC_MATCH_GAME_INFO = 600,

        /// <summary>
        /// CG_SEND_MAIL at 601 and CG_READ_MAIL at 602 are followed by GC_SYNC_MAIL_INFO at 603.
        /// GW_SEND_MAIL, GW_READ_MAIL and WG_SYNC_MAIL_INFO repeat the same order at 2059 through
        /// 2061.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_SEND_MAIL", Value = 601 )]
        CG_SEND_MAIL = 601,

        [ProtoBuf.ProtoEnum( Name = @"CG_READ_MAIL", Value = 602 )]
        CG_READ_MAIL = 602,

        /// <summary>
        /// Number 603. The only other mail-related number in this band is CG_GET_ITEMS_MAIL at 636.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SYNC_MAIL_INFO", Value = 603 )]
        GC_SYNC_MAIL_INFO = 603,

        /// <summary>
        /// CG_CHANGE_RELATION_INFO at 604 and GC_SYNC_RELATION_INFO at 605 have different suffixes.
        /// GW_CHANGE_RELATION_INFO at 2063 and WG_SYNC_RELATION_INFO at 2064 follow the same
        /// naming.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_CHANGE_RELATION_INFO", Value = 604 )]
        CG_CHANGE_RELATION_INFO = 604,

        [ProtoBuf.ProtoEnum( Name = @"GC_SYNC_RELATION_INFO", Value = 605 )]
        GC_SYNC_RELATION_INFO = 605,

        /// <summary>
        /// CG_REQUEST_RANKING_INFOS at 606 is followed by GC_SORTED_ACCOUNT_INFOS at 607, which has
        /// a different suffix. The 2000-2999 band repeats both names at 2065 and 2066.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_REQUEST_RANKING_INFOS", Value = 606 )]
        CG_REQUEST_RANKING_INFOS = 606,

        [ProtoBuf.ProtoEnum( Name = @"GC_SORTED_ACCOUNT_INFOS", Value = 607 )]
        GC_SORTED_ACCOUNT_INFOS = 607,

        /// <summary>
        /// CG_IAP_REQUEST at 608 and GC_IAP_RESPONSE at 609 are matched in the 2000-2999 band by
        /// GW_IAP_REQUEST at 2067 and WG_IAP_RESPONSE at 2068.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_IAP_REQUEST", Value = 608 )]
        CG_IAP_REQUEST = 608,

        [ProtoBuf.ProtoEnum( Name = @"GC_IAP_RESPONSE", Value = 609 )]
        GC_IAP_RESPONSE = 609,

        /// <summary>
        /// From here through CG_GET_GIFT_REQUEST at 626, each member's GW_ or WG_ name-mate sits
        /// exactly 1460 higher. For example, 610 + 1460 = 2070 is GW_NEW_CHAT_GROUP, and 616 + 1460
        /// = 2076 is GW_SEND_CHAT_RECORD. The offset does not hold outside this run (CG_IAP_REQUEST
        /// is 608 and GW_IAP_REQUEST is 2067), so it is not a rule of the enum.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_NEW_CHAT_GROUP", Value = 610 )]
        CG_NEW_CHAT_GROUP = 610,

        /// <summary>
        /// Number 611. Its counterpart is WG_NEW_CHAT_GROUP at 2071.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_NEW_CHAT_GROUP", Value = 611 )]
        GC_NEW_CHAT_GROUP = 611,

        /// <summary>
        /// Number 612. No CG_UPDATE_CHAT_GROUP exists, and WG_UPDATE_CHAT_GROUP sits at 2072.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_UPDATE_CHAT_GROUP", Value = 612 )]
        GC_UPDATE_CHAT_GROUP = 612,

        //打开聊天界面
        [ProtoBuf.ProtoEnum( Name = @"CG_GET_CHAT_GROUP", Value = 613 )]
        CG_GET_CHAT_GROUP = 613,

        /// <summary>
        /// Number 614. GW_GET_BACKWARD_CHAT_RECORD_HISTORY sits at 2074.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_GET_BACKWARD_CHAT_RECORD_HISTORY", Value = 614 )]
        CG_GET_BACKWARD_CHAT_RECORD_HISTORY = 614,

        /// <summary>
        /// Number 615. It shares its suffix with WG_UPDATE_CHAT_RECORD at 2075.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_UPDATE_CHAT_RECORD", Value = 615 )]
        GC_UPDATE_CHAT_RECORD = 615,

        /// <summary>
        /// Number 616. Its name-mate is GW_SEND_CHAT_RECORD at 2076, and no GC_SEND_CHAT_RECORD
        /// exists.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_SEND_CHAT_RECORD", Value = 616 )]
        CG_SEND_CHAT_RECORD = 616,

        // 获取关系列表中的账号信息
        [ProtoBuf.ProtoEnum( Name = @"CG_REQUEST_ACCOUNT_INFOS", Value = 617 )]
        CG_REQUEST_ACCOUNT_INFOS = 617,

        /// <summary>
        /// GC_ACCOUNT_INFOS at 618 differs from GC_ACCOUNT_INFO at 550 only by the final S. They
        /// are separate numbers and must not be confused.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ACCOUNT_INFOS", Value = 618 )]
        GC_ACCOUNT_INFOS = 618,

        //添加好友
        [ProtoBuf.ProtoEnum( Name = @"CG_ADD_RELATION_INFO_REQUEST", Value = 619 )]
        CG_ADD_RELATION_INFO_REQUEST = 619,

        /// <summary>
        /// GC_ADD_RELATION_INFO_REQUEST at 620 sits between the CG_ request at 619 and
        /// CG_ADD_RELATION_INFO_RESPONSE at 621. Adding a relation therefore spans three numbers
        /// rather than a single request and reply.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ADD_RELATION_INFO_REQUEST", Value = 620 )]
        GC_ADD_RELATION_INFO_REQUEST = 620,

        /// <summary>
        /// Number 621. GW_ADD_RELATION_INFO_RESPONSE sits at 2081.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_ADD_RELATION_INFO_RESPONSE", Value = 621 )]
        CG_ADD_RELATION_INFO_RESPONSE = 621,


        //删除好友
        [ProtoBuf.ProtoEnum( Name = @"CG_DEL_RELATION_INFO", Value = 622 )]
        CG_DEL_RELATION_INFO = 622,

        /// <summary>
        /// CG_JOIN_CHAT_GROUP at 623 and CG_QUIT_CHAT_GROUP at 624 have no GC_ members of the same
        /// suffix. Their GW_ name-mates are at 2083 and 2084.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_JOIN_CHAT_GROUP", Value = 623 )]
        CG_JOIN_CHAT_GROUP = 623,

        /// <summary>
        /// Number 624, matching GW_QUIT_CHAT_GROUP at 2084.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_QUIT_CHAT_GROUP", Value = 624 )]
        CG_QUIT_CHAT_GROUP = 624,

        // 获取好比赛的邀请ID
        [ProtoBuf.ProtoEnum( Name = @"CG_GAME_MATCH_INVITE_ID_REQUEST", Value = 625 )]
        CG_GAME_MATCH_INVITE_ID_REQUEST = 625,

        /// <summary>
        /// This is the last member of the run whose name-mate sits 1460 higher (GW_GET_GIFT_REQUEST
        /// at 2086). GC_IAP_ALIPAY_PAY_RESPONSE at 627 pairs by name with
        /// WG_IAP_ALIPAY_PAY_RESPONSE at 2088, not 2087, because 2087 is
        /// HTTP_W_IAP_ALIPAY_NOTIFY_RESPONSE.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_GET_GIFT_REQUEST", Value = 626 )]
        CG_GET_GIFT_REQUEST = 626,

        /// <summary>
        /// 充值返回
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_IAP_ALIPAY_PAY_RESPONSE", Value = 627 )]
        GC_IAP_ALIPAY_PAY_RESPONSE = 627,
        /// <summary>
        /// 游客登录
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_VISITOR_BIND", Value = 628 )]
        CG_VISITOR_BIND = 628,

        /// <summary>
        /// 游客登录返回
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_VISITOR_BIND", Value = 629 )]
        GC_VISITOR_BIND = 629,

        /// <summary>
        /// 发送改进意见
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_SUGGESTION", Value = 630 )]
        CG_SUGGESTION = 630,

        /// <summary>
        /// 牌位升级
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_CARD_SLOT_UPGRADE", Value = 631 )]
        CG_CARD_SLOT_UPGRADE = 631,

        /// <summary>
        /// 牌位升级返回
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_CARD_SLOT_UPGRADE", Value = 632 )]
        GC_CARD_SLOT_UPGRADE = 632,

        /// <summary>
        /// 竞技场开启
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_ARENA_INFO", Value = 633 )]
        CG_ARENA_INFO = 633,

        /// <summary>
        /// 竞技场开启返回
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ARENA_INFO", Value = 634 )]
        GC_ARENA_INFO = 634,

        /// <summary>
        /// 竞技场提前结束
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_ABORT_ARENA_INFO", Value = 635 )]
        CG_ABORT_ARENA_INFO = 635,

        /// <summary>
        /// 请求请求商品邮件
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_GET_ITEMS_MAIL", Value = 636 )]
        CG_GET_ITEMS_MAIL = 636,

        /// <summary>
        /// 同步所有对局数据
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SYNC_ALL_GAME_INFO", Value = 699 )]
        GC_SYNC_ALL_GAME_INFO = 699,

        /// <summary>
        /// 测试用
        /// 同步MTAReport内容
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_MTA_REPORTER", Value = 700 )]
        GC_MTA_REPORTER = 700,

        #endregion


        #region CG(1-499)

        /// <summary>
        /// This member and the next mark the ends of the 1-499 band and name no message. Real
        /// members here run from GC_PROMPT at 15 to GC_SYNC_CARD_INFO_DATA_ONLY at 81, so 1 through
        /// 14 and 82 through 498 carry no member.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_MESSAGE_BASE_MIN_GAME", Value = 1 )]
        CG_MESSAGE_BASE_MIN_GAME = 1,
        /// <summary>
        /// 499 sits directly below CG_MESSAGE_BASE_MIN_HALL at 500, so the two low bands meet
        /// without a gap. Every value from 1 to 999 lies in exactly one of them, while 0 lies in
        /// neither.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_MESSAGE_BASE_MAX_GAME", Value = 499 )]
        CG_MESSAGE_BASE_MAX_GAME = 499,

        /// <summary>
        /// 用于发送游戏过程中const.prompt类信息
        /// 提示信息
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_PROMPT", Value = 15 )]
        GC_PROMPT = 15,

        /// <summary>
        ///用于发送游戏过程中说明需要玩家反馈的
        ///进行提问
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ASK", Value = 16 )]
        GC_ASK = 16,

        /// <summary>
        /// 客户端对GC_ASK的回复
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_ASK_REPLY", Value = 17 )]
        CG_ASK_REPLY = 17,

        /// <summary>
        /// GC_MOVE_CARDS at 18 sits between CG_ASK_REPLY at 17 and GC_GAME_START at 19.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_MOVE_CARDS", Value = 18 )]
        GC_MOVE_CARDS = 18,

        /// <summary>
        /// 开始游戏
        ///确定并发送给
        ///客户端玩家起始
        ///番数
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_GAME_START", Value = 19 )]
        GC_GAME_START = 19,

        /// <summary>
        /// 当前玩家位置
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_CUR_PLAYER", Value = 20 )]
        GC_CUR_PLAYER = 20,

        /// <summary>
        /// CG_PROMPT_BOX_CONFIRM at 21 is numbered one below GC_PROMPT_BOX at 22, so here the CG_
        /// member comes before the GC_ member with the shared suffix.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_PROMPT_BOX_CONFIRM", Value = 21 )]
        CG_PROMPT_BOX_CONFIRM = 21,

        /// <summary>
        /// Number 22. This is distinct from GC_PROMPT at 15, which has its own comment.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_PROMPT_BOX", Value = 22 )]
        GC_PROMPT_BOX = 22,

        /// <summary>
        /// 服务端允许选择卡牌
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ALLOW_ACTIONS_FOR_SELECT_CARDS", Value = 23 )]
        GC_ALLOW_ACTIONS_FOR_SELECT_CARDS = 23,

        /// <summary>
        /// 属性发生改变
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ATTRIBUTE_CHANGE", Value = 24 )]
        GC_ATTRIBUTE_CHANGE = 24,

        /// <summary>
        /// 同步某一张卡上面的所有卡牌信息（卡牌的属性信息）
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SYNC_CARDS_INFO", Value = 25 )]
        GC_SYNC_CARDS_INFO = 25,

        /// <summary>
        /// 客户端最终决定选择的卡牌及使用哪张卡牌的某一个行为
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_DECIDE_SELECT_CARDS_AND_ACTION", Value = 26 )]
        CG_DECIDE_SELECT_CARDS_AND_ACTION = 26,

        /// <summary>
        /// 客户端选择攻击目标玩家
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_SELECT_ATTACK_PLAYER", Value = 27 )]
        CG_SELECT_ATTACK_PLAYER = 27,

        /// <summary>
        /// 显示按钮
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SHOW_BUTTON", Value = 28 )]
        GC_SHOW_BUTTON = 28,

        /// <summary>
        /// 结束回合
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_END_TURN", Value = 29 )]
        CG_END_TURN = 29,

        /// <summary>
        /// 取消操作
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_CANCEL", Value = 30 )]
        CG_CANCEL = 30,

        /// <summary>
        /// 服务端显示选择阵营面板
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SHOW_SELECT_CAMP_PANEL", Value = 31 )]
        GC_SHOW_SELECT_CAMP_PANEL = 31,

        /// <summary>
        /// CG_SELECT_CAMP at 32 follows GC_SHOW_SELECT_CAMP_PANEL at 31. No member takes 33, and
        /// the numbering continues at 34.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_SELECT_CAMP", Value = 32 )]
        CG_SELECT_CAMP = 32,

        /// <summary>
        /// 服务端发送发完牌
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_GAME_DEALER_COMPLETE", Value = 34 )]
        GC_GAME_DEALER_COMPLETE = 34,

        /// <summary>
        /// 服务端允许选择被掠夺的卡牌
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ALLOW_SELECT_OPPONET_CAPTURES", Value = 35 )]
        GC_ALLOW_SELECT_OPPONET_CAPTURES = 35,

        /// <summary>
        /// 客户端确定你选择掠夺的卡牌
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_DECIDE_SELECT_OPPONET_CAPTURE", Value = 36 )]
        CG_DECIDE_SELECT_OPPONET_CAPTURE = 36,

        /// <summary>
        /// 向服务器发送托管消息
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_TRUST_AI", Value = 39 )]
        CG_TRUST_AI = 39,
        /// <summary>
        /// 向客户端发送托管状态
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_TRUST_AI", Value = 40 )]
        GC_TRUST_AI = 40,

        /// <summary>
        /// 服务器发送当前选择的目的玩家（正在操作玩家选择阵营时需要这个信息）
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_CUR_TARGET_PLAYER", Value = 41 )]
        GC_CUR_TARGET_PLAYER = 41,

        /// <summary>
        /// 服务端发送触发，并播放对应声音动画
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_TRIGGER", Value = 42 )]
        GC_TRIGGER = 42,

        /// <summary>
        /// 发送当前轮数
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ROUND_NUMBER", Value = 45 )]
        GC_ROUND_NUMBER = 45,

        /// <summary>
        /// 同步某个玩家的所有缓存消息
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SYNC_CACHED_MESSAGE", Value = 546 )]
        GC_SYNC_CACHED_MESSAGE = 546,

        /// <summary>
        /// 同步服务端倒计时
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SYNC_COUNTDOWN_TIME", Value = 47 )]
        GC_SYNC_COUNTDOWN_TIME = 47,

        /// <summary>
        /// 超时
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_TIME_OUT", Value = 48 )]
        CG_TIME_OUT = 48,

        /// <summary>
        /// 服务端同步当前回合出牌次数
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_PUT_CARD_TIMES", Value = 49 )]
        GC_PUT_CARD_TIMES = 49,

        /// <summary>
        /// GC_ACTION_DECIDED takes 55, and no member takes 50 through 54. GC_SYNC_CACHED_MESSAGE,
        /// declared earlier in this region, takes 546, which lies between the 500-999 markers. Any
        /// test by value range therefore groups it with that band, not with this region.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ACTION_DECIDED", Value = 55 )]
        GC_ACTION_DECIDED = 55,

        /// <summary>
        /// GC_SHOW_DISCARD_CAPTURE_VIEW takes 59. No member takes 56 through 58 or 60.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SHOW_DISCARD_CAPTURE_VIEW", Value = 59 )]
        GC_SHOW_DISCARD_CAPTURE_VIEW = 59,

        /// <summary>
        /// 裁剪牌
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_TRIM_CARD", Value = 61 )]
        GC_TRIM_CARD = 61,

        /// <summary>
        /// 发起攻击开始
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_NORMAL_ATTACK_START", Value = 62 )]
        GC_NORMAL_ATTACK_START = 62,

        /// <summary>
        /// 反击完毕
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_NORMAL_ATTACK_END", Value = 63 )]
        GC_NORMAL_ATTACK_END = 63,

        /// <summary>
        /// 播放声音
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_PLAY_SOUND", Value = 64 )]
        GC_PLAY_SOUND = 64,

        /// <summary>
        /// 呼叫方守直接播放声音
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_PLAY_FANG_SHOU_SOUND", Value = 65 )]
        GC_PLAY_FANG_SHOU_SOUND = 65,

        /// <summary>
        /// 播放弃牌动画
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_PLAY_DISCARD_SOUND", Value = 66 )]
        GC_PLAY_DISCARD_SOUND = 66,

        /// <summary>
        /// 通知发动技能牌了
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_ATTACK_SKILL_CARD_ID", Value = 70 )]
        GC_ATTACK_SKILL_CARD_ID = 70,

        /// <summary>
        /// CG_QUICK_CHAT at 71 and GC_SHOW_QUICK_CHAT_MSG at 72 have different suffixes. No member
        /// takes 67 through 69.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"CG_QUICK_CHAT", Value = 71 )]
        CG_QUICK_CHAT = 71,

        /// <summary>
        /// Number 72. GC_NICK_NAME, declared next, carries 573, which falls inside the 500-999
        /// band. It is the second member of this region whose value is outside 1-499.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SHOW_QUICK_CHAT_MSG", Value = 72 )]
        GC_SHOW_QUICK_CHAT_MSG = 72,

        /// <summary>
        /// 设置昵称
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_NICK_NAME", Value = 573 )]
        GC_NICK_NAME = 573,

        /// <summary>
        /// 播放特效
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_PLAY_CARD_EFFECT", Value = 77 )]
        GC_PLAY_CARD_EFFECT = 77,


        /// <summary>
        /// GC_QUIT_GAME_ALLOW at 78 is numbered before CG_REQUEST_QUIT_GAME at 79. No member takes
        /// 73 through 76.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_QUIT_GAME_ALLOW", Value = 78 )]
        GC_QUIT_GAME_ALLOW = 78,

        [ProtoBuf.ProtoEnum( Name = @"CG_REQUEST_QUIT_GAME", Value = 79 )]
        CG_REQUEST_QUIT_GAME = 79,

        /// <summary>
        /// GC_TOTAL_BETTING takes 80, leaving GC_SYNC_CARD_INFO_DATA_ONLY at 81 as the highest
        /// number used in the 1-499 band.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_TOTAL_BETTING", Value = 80 )]
        GC_TOTAL_BETTING = 80,

        /// <summary>
        /// 同步卡片信息
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GC_SYNC_CARD_INFO_DATA_ONLY", Value = 81 )]
        GC_SYNC_CARD_INFO_DATA_ONLY = 81,
        #endregion

        #region GL(1000-1999)

        /// <summary>
        /// This member and the next mark the ends of the 1000-1999 band. Its only real members are
        /// 1003 through 1005, so 1001 and 1002 carry no member.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GL_MESSAGE_BASE_MIN", Value = 1000 )]
        GL_MESSAGE_BASE_MIN = 1000,
        /// <summary>
        /// The band holds both GL_ and LG_ prefixed members. GL_LOGIN_AUTH and LG_LOGIN_AUTH share
        /// a suffix at 1003 and 1004.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GL_MESSAGE_BASE_MAX", Value = 1999 )]
        GL_MESSAGE_BASE_MAX = 1999,

        /// <summary>
        /// 登录服务器验证
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GL_LOGIN_AUTH", Value = 1003 )]
        GL_LOGIN_AUTH = 1003,

        /// <summary>
        /// 登录服务器验证
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"LG_LOGIN_AUTH", Value = 1004 )]
        LG_LOGIN_AUTH = 1004,

        /// <summary>
        /// 设置维护状态
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GL_SET_ALLOW_LOGIN_USER_AUTHOR_TYPE", Value = 1005 )]
        GL_SET_ALLOW_LOGIN_USER_AUTHOR_TYPE = 1005,


        #endregion


        #region GW(2000-2999)

        /// <summary>
        /// This member and the next mark the ends of the 2000-2999 band. It holds GW_, WG_ and
        /// HTTP_W_ prefixed members, with real numbers running from 2001 to 2095.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_MESSAGE_BASE_MIN", Value = 2000 )]
        GW_MESSAGE_BASE_MIN = 2000,
        /// <summary>
        /// Nothing lies between 2999 and GAME_SERVER_MESSAGE_BASE_MIN at 8000, so 3000 through 7999
        /// belong to no band.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_MESSAGE_BASE_MAX", Value = 2999 )]
        GW_MESSAGE_BASE_MAX = 2999,


        /// <summary>
        /// GW_REGISTER_GS_INFO takes 2001 and has no WG_ counterpart. No member takes 2002 through
        /// 2004.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_REGISTER_GS_INFO", Value = 2001 )]
        GW_REGISTER_GS_INFO = 2001,


        /// <summary>
        /// GW_ENTER_ROOM at 2005 and WG_ENTER_ROOM at 2006 share their suffix with CG_ENTER_ROOM
        /// and GC_ENTER_ROOM at 509 and 510.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_ENTER_ROOM", Value = 2005 )]
        GW_ENTER_ROOM = 2005,

        [ProtoBuf.ProtoEnum( Name = @"WG_ENTER_ROOM", Value = 2006 )]
        WG_ENTER_ROOM = 2006,

        /// <summary>
        /// GW_LEAVE_ROOM at 2007 and WG_LEAVE_ROOM at 2008. The 500-999 band has only CG_LEAVE_ROOM
        /// for this suffix.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_LEAVE_ROOM", Value = 2007 )]
        GW_LEAVE_ROOM = 2007,

        [ProtoBuf.ProtoEnum( Name = @"WG_LEAVE_ROOM", Value = 2008 )]
        WG_LEAVE_ROOM = 2008,

        /// <summary>
        /// GW_SYNC_ACCOUNT_FROM_WS at 2009 and WG_SYNC_ACCOUNT at 2010 differ in suffix, so a
        /// lookup that matches on suffix would not pair them.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_SYNC_ACCOUNT_FROM_WS", Value = 2009 )]
        GW_SYNC_ACCOUNT_FROM_WS = 2009,

        [ProtoBuf.ProtoEnum( Name = @"WG_SYNC_ACCOUNT", Value = 2010 )]
        WG_SYNC_ACCOUNT = 2010,

        /// <summary>
        /// GW_SYNC_TOKEN takes 2011 and has no WG_ partner. No member takes 2012.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_SYNC_TOKEN", Value = 2011 )]
        GW_SYNC_TOKEN = 2011,


        [ProtoBuf.ProtoEnum( Name = @"GW_TOKEN_LOGIN", Value = 2013 )]
        GW_TOKEN_LOGIN = 2013,

        [ProtoBuf.ProtoEnum( Name = @"WG_TOKEN_LOGIN", Value = 2014 )]
        WG_TOKEN_LOGIN = 2014,

        /// <summary>
        /// GW_START_GAME at 2015 and GW_END_GAME at 2016 have no WG_ partners. The 500-999 band has
        /// GC_GAME_END at 560.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_START_GAME", Value = 2015 )]
        GW_START_GAME = 2015,

        [ProtoBuf.ProtoEnum( Name = @"GW_END_GAME", Value = 2016 )]
        GW_END_GAME = 2016,

        /// <summary>
        /// GW_CUR_POSITION
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_CUR_POSITION", Value = 2017 )]
        GW_CUR_POSITION = 2017,

        /// <summary>
        /// WG_CUR_POSITION
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"WG_CUR_POSITION", Value = 2018 )]
        WG_CUR_POSITION = 2018,

        /// <summary>
        /// GW_MATCH_GAME at 2019 shares its suffix with CG_MATCH_GAME at 558, and no WG_MATCH_GAME
        /// exists.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_MATCH_GAME", Value = 2019 )]
        GW_MATCH_GAME = 2019,

        [ProtoBuf.ProtoEnum( Name = @"GW_CANCEL_MATCH_GAME", Value = 2020 )]
        GW_CANCEL_MATCH_GAME = 2020,

        [ProtoBuf.ProtoEnum( Name = @"WG_CANCEL_MATCH_GAME", Value = 2021 )]
        WG_CANCEL_MATCH_GAME = 2021,

        /// <summary>
        /// GW_REGISTER at 2022 and WG_REGISTER at 2023 match CG_REGISTER and GC_REGISTER at 503 and
        /// 504 by name.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_REGISTER", Value = 2022 )]
        GW_REGISTER = 2022,

        [ProtoBuf.ProtoEnum( Name = @"WG_REGISTER", Value = 2023 )]
        WG_REGISTER = 2023,

        /// <summary>
        /// GW_ROOM_LIST at 2024 and WG_ROOM_LIST at 2025 match CG_ROOM_LIST and GC_ROOM_LIST at 507
        /// and 508.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_ROOM_LIST", Value = 2024 )]
        GW_ROOM_LIST = 2024,

        [ProtoBuf.ProtoEnum( Name = @"WG_ROOM_LIST", Value = 2025 )]
        WG_ROOM_LIST = 2025,

        /// <summary>
        /// GW_PLAYER_ATTRIBUTE_CHANGE takes 2026, and no member takes 2027.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_PLAYER_ATTRIBUTE_CHANGE", Value = 2026 )]
        GW_PLAYER_ATTRIBUTE_CHANGE = 2026,

        [ProtoBuf.ProtoEnum( Name = @"GW_QUERY_GLOBAL_GAME_INFO", Value = 2028 )]
        GW_QUERY_GLOBAL_GAME_INFO = 2028,

        [ProtoBuf.ProtoEnum( Name = @"WG_QUERY_GLOBAL_GAME_INFO", Value = 2029 )]
        WG_QUERY_GLOBAL_GAME_INFO = 2029,

        //GM请求
        [ProtoBuf.ProtoEnum( Name = @"GW_GM", Value = 2030 )]
        GW_GM = 2030,

        [ProtoBuf.ProtoEnum( Name = @"WG_MATCH_GAME_PROGRESSING", Value = 2031 )]
        WG_MATCH_GAME_PROGRESSING = 2031,

        [ProtoBuf.ProtoEnum( Name = @"WG_COMPETITION_RESULT", Value = 2032 )]
        WG_COMPETITION_RESULT = 2032,

        [ProtoBuf.ProtoEnum( Name = @"GW_QUERY_MATCH_GAME_PROGRESSING", Value = 2033 )]
        GW_QUERY_MATCH_GAME_PROGRESSING = 2033,

        [ProtoBuf.ProtoEnum( Name = @"WG_SYSTEM_ERROR_INFO", Value = 2034 )]
        WG_SYSTEM_ERROR_INFO = 2034,

        [ProtoBuf.ProtoEnum( Name = @"WG_SYSTEM_NOTIFICATION", Value = 2035 )]
        WG_SYSTEM_NOTIFICATION = 2035,

        /// <summary>
        /// WG_MATCH_RESULT at 2036 has no name-mate in the 500-999 band.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"WG_MATCH_RESULT", Value = 2036 )]
        WG_MATCH_RESULT = 2036,

        /// <summary>
        /// GW_GAME_READY at 2037 is followed directly by WG_DEBUG_GAME_REVIEW_PREPARE at 2038,
        /// whose suffix is unrelated.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_GAME_READY", Value = 2037 )]
        GW_GAME_READY = 2037,
        [ProtoBuf.ProtoEnum( Name = @"WG_DEBUG_GAME_REVIEW_PREPARE", Value = 2038 )]
        WG_DEBUG_GAME_REVIEW_PREPARE = 2038,

        [ProtoBuf.ProtoEnum( Name = @"WG_SYNC_ITEM_INFO", Value = 2039 )]
        WG_SYNC_ITEM_INFO = 2039,


        /// <summary>
        /// GW_OFF_LINE takes 2044. No member takes 2040 through 2043.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_OFF_LINE", Value = 2044 )]
        GW_OFF_LINE = 2044,


        /// <summary>
        /// No member takes 2045 through 2049 before GW_EXCHANGE_CD_KEY at 2050.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_EXCHANGE_CD_KEY", Value = 2050 )]
        GW_EXCHANGE_CD_KEY = 2050,

        [ProtoBuf.ProtoEnum( Name = @"WG_EXCHANGE_CD_KEY", Value = 2051 )]
        WG_EXCHANGE_CD_KEY = 2051,

        /// <summary>
        /// Here the WG_ member takes the lower number, 2052, and the GW_ member at 2053 carries the
        /// RESULT suffix. The same holds for WG_CHANGE_PLAYER_ATTRIBUTE at 2054 and
        /// GW_CHANGE_PLAYER_ATTRIBUTE_RESULT at 2055.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"WG_QUERY_CURRENT_PLAYER_ATTRIBUTE", Value = 2052 )]
        WG_QUERY_CURRENT_PLAYER_ATTRIBUTE = 2052,

        [ProtoBuf.ProtoEnum( Name = @"GW_QUERY_CURRENT_PLAYER_ATTRIBUTE_RESULT", Value = 2053 )]
        GW_QUERY_CURRENT_PLAYER_ATTRIBUTE_RESULT = 2053,

        [ProtoBuf.ProtoEnum( Name = @"WG_CHANGE_PLAYER_ATTRIBUTE", Value = 2054 )]
        WG_CHANGE_PLAYER_ATTRIBUTE = 2054,

        [ProtoBuf.ProtoEnum( Name = @"GW_CHANGE_PLAYER_ATTRIBUTE_RESULT", Value = 2055 )]
        GW_CHANGE_PLAYER_ATTRIBUTE_RESULT = 2055,

        /// <summary>
        /// WG_MATCH_GAME_INFO at 2056 shares its suffix with GC_MATCH_GAME_INFO at 600.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"WG_MATCH_GAME_INFO", Value = 2056 )]
        WG_MATCH_GAME_INFO = 2056,

        /// <summary>
        /// WG_SET_SERVER_SETTING takes 2058. No member takes 2057.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"WG_SET_SERVER_SETTING", Value = 2058 )]
        WG_SET_SERVER_SETTING = 2058,



        [ProtoBuf.ProtoEnum( Name = @"GW_SEND_MAIL", Value = 2059 )]
        GW_SEND_MAIL = 2059,

        [ProtoBuf.ProtoEnum( Name = @"GW_READ_MAIL", Value = 2060 )]
        GW_READ_MAIL = 2060,

        [ProtoBuf.ProtoEnum( Name = @"WG_SYNC_MAIL_INFO", Value = 2061 )]
        WG_SYNC_MAIL_INFO = 2061,

        /// <summary>
        /// This is one of three HTTP_W_ members placed inside the 2000-2999 band, at 2062, 2069 and
        /// 2087, among the GW_ and WG_ ones.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"HTTP_W_ADD_CD_KEY_RESPONSE", Value = 2062 )]
        HTTP_W_ADD_CD_KEY_RESPONSE = 2062,

        [ProtoBuf.ProtoEnum( Name = @"GW_CHANGE_RELATION_INFO", Value = 2063 )]
        GW_CHANGE_RELATION_INFO = 2063,

        [ProtoBuf.ProtoEnum( Name = @"WG_SYNC_RELATION_INFO", Value = 2064 )]
        WG_SYNC_RELATION_INFO = 2064,

        [ProtoBuf.ProtoEnum( Name = @"GW_REQUEST_RANKING_INFOS", Value = 2065 )]
        GW_REQUEST_RANKING_INFOS = 2065,

        [ProtoBuf.ProtoEnum( Name = @"WG_SORTED_ACCOUNT_INFOS", Value = 2066 )]
        WG_SORTED_ACCOUNT_INFOS = 2066,

        //苹果充值请求
        [ProtoBuf.ProtoEnum( Name = @"GW_IAP_REQUEST", Value = 2067 )]
        GW_IAP_REQUEST = 2067,

        //苹果充值返回
        [ProtoBuf.ProtoEnum( Name = @"WG_IAP_RESPONSE", Value = 2068 )]
        WG_IAP_RESPONSE = 2068,

        //http请求返回
        [ProtoBuf.ProtoEnum( Name = @"HTTP_W_APP_STORE_IAP_RESPONSE", Value = 2069 )]
        HTTP_W_APP_STORE_IAP_RESPONSE = 2069,

        [ProtoBuf.ProtoEnum( Name = @"GW_NEW_CHAT_GROUP", Value = 2070 )]
        GW_NEW_CHAT_GROUP = 2070,

        [ProtoBuf.ProtoEnum( Name = @"WG_NEW_CHAT_GROUP", Value = 2071 )]
        WG_NEW_CHAT_GROUP = 2071,

        [ProtoBuf.ProtoEnum( Name = @"WG_UPDATE_CHAT_GROUP", Value = 2072 )]
        WG_UPDATE_CHAT_GROUP = 2072,

        /// <summary>
        /// 客户端聊天时向服务器发送组群ID
        /// 用于进入界面时刷新聊天消息
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_GET_CHAT_GROUP", Value = 2073 )]
        GW_GET_CHAT_GROUP = 2073,

        [ProtoBuf.ProtoEnum( Name = @"GW_GET_BACKWARD_CHAT_RECORD_HISTORY", Value = 2074 )]
        GW_GET_BACKWARD_CHAT_RECORD_HISTORY = 2074,

        [ProtoBuf.ProtoEnum( Name = @"WG_UPDATE_CHAT_RECORD", Value = 2075 )]
        WG_UPDATE_CHAT_RECORD = 2075,

        [ProtoBuf.ProtoEnum( Name = @"GW_SEND_CHAT_RECORD", Value = 2076 )]
        GW_SEND_CHAT_RECORD = 2076,

        [ProtoBuf.ProtoEnum( Name = @"GW_REQUEST_ACCOUNT_INFOS", Value = 2077 )]
        GW_REQUEST_ACCOUNT_INFOS = 2077,

        [ProtoBuf.ProtoEnum( Name = @"WG_ACCOUNT_INFOS", Value = 2078 )]
        WG_ACCOUNT_INFOS = 2078,

        //添加好友
        [ProtoBuf.ProtoEnum( Name = @"GW_ADD_RELATION_INFO_REQUEST", Value = 2079 )]
        GW_ADD_RELATION_INFO_REQUEST = 2079,

        [ProtoBuf.ProtoEnum( Name = @"WG_ADD_RELATION_INFO_REQUEST", Value = 2080 )]
        WG_ADD_RELATION_INFO_REQUEST = 2080,

        [ProtoBuf.ProtoEnum( Name = @"GW_ADD_RELATION_INFO_RESPONSE", Value = 2081 )]
        GW_ADD_RELATION_INFO_RESPONSE = 2081,

        //删除好友
        [ProtoBuf.ProtoEnum( Name = @"GW_DEL_RELATION_INFO", Value = 2082 )]
        GW_DEL_RELATION_INFO = 2082,

        [ProtoBuf.ProtoEnum( Name = @"GW_JOIN_CHAT_GROUP", Value = 2083 )]
        GW_JOIN_CHAT_GROUP = 2083,

        [ProtoBuf.ProtoEnum( Name = @"GW_QUIT_CHAT_GROUP", Value = 2084 )]
        GW_QUIT_CHAT_GROUP = 2084,

        [ProtoBuf.ProtoEnum( Name = @"GW_GAME_MATCH_INVITE_ID_REQUEST", Value = 2085 )]
        GW_GAME_MATCH_INVITE_ID_REQUEST = 2085,


        [ProtoBuf.ProtoEnum( Name = @"GW_GET_GIFT_REQUEST", Value = 2086 )]
        GW_GET_GIFT_REQUEST = 2086,

        [ProtoBuf.ProtoEnum( Name = @"HTTP_W_IAP_ALIPAY_NOTIFY_RESPONSE", Value = 2087 )]
        HTTP_W_IAP_ALIPAY_NOTIFY_RESPONSE = 2087,

        [ProtoBuf.ProtoEnum( Name = @"WG_IAP_ALIPAY_PAY_RESPONSE", Value = 2088 )]
        WG_IAP_ALIPAY_PAY_RESPONSE = 2088,

        /// <summary>
        /// WG_KICK_OUT_USER at 2089 has no GW_ partner.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"WG_KICK_OUT_USER", Value = 2089 )]
        WG_KICK_OUT_USER = 2089,

        /// <summary>
        /// GW_VISITOR_BIND at 2090 and WG_VISITOR_BIND at 2091 match CG_VISITOR_BIND and
        /// GC_VISITOR_BIND at 628 and 629.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_VISITOR_BIND", Value = 2090 )]
        GW_VISITOR_BIND = 2090,

        [ProtoBuf.ProtoEnum( Name = @"WG_VISITOR_BIND", Value = 2091 )]
        WG_VISITOR_BIND = 2091,

        [ProtoBuf.ProtoEnum( Name = @"GW_GET_ITEMS_MAIL", Value = 2092 )]
        GW_GET_ITEMS_MAIL = 2092,

        /// <summary>
        /// WG_CHANGE_ITEMS takes 2093.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"WG_CHANGE_ITEMS", Value = 2093 )]
        WG_CHANGE_ITEMS = 2093,

        [ProtoBuf.ProtoEnum( Name = @"WG_RELOAD_EXCEL_TEMPLATE", Value = 2094 )]
        WG_RELOAD_EXCEL_TEMPLATE = 2094,


        /// <summary>
        /// At 2095 this is the highest real number in the band, so 2096 through 2998 carry no
        /// member.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GW_REGISTERED_NET_MESSAGE_RECEIVED", Value = 2095 )]
        GW_REGISTERED_NET_MESSAGE_RECEIVED = 2095,

        #endregion

        #region GAME_SERVER(8000-8999)

        /// <summary>
        /// This member and the next mark the ends of the 8000-8999 band. Only 8001 and 8002 are
        /// real members of it.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"GAME_SERVER_MESSAGE_BASE_MIN", Value = 8000 )]
        GAME_SERVER_MESSAGE_BASE_MIN = 8000,
        [ProtoBuf.ProtoEnum( Name = @"GAME_SERVER_MESSAGE_BASE_MAX", Value = 8999 )]
        GAME_SERVER_MESSAGE_BASE_MAX = 8999,

        /// <summary>
        /// 频道服务器——游戏服务器注册
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"REGISTER_GAME_SERVER_CLIENT", Value = 8001 )]
        REGISTER_GAME_SERVER_CLIENT = 8001,

        /// <summary>
        /// Number 8002, one above REGISTER_GAME_SERVER_CLIENT.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"REGISTER_GAME_SERVER_CLIENT_CALL_BACK", Value = 8002 )]
        REGISTER_GAME_SERVER_CLIENT_CALL_BACK = 8002,

        #endregion

        #region FRAME_WORK(9000-9999)

        /// <summary>
        /// This member and the next mark the ends of the 9000-9999 band. Real members here take
        /// 9003, 9004 and 9006 through 9009, so 9001, 9002 and 9005 carry no member.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"NET_BASE_MESSAGE_BASE_MIN", Value = 9000 )]
        NET_BASE_MESSAGE_BASE_MIN = 9000,
        /// <summary>
        /// 9999 is the largest value in the enum. Any number above it lies outside every band.
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"NET_BASE_MESSAGE_BASE_MAX", Value = 9999 )]
        NET_BASE_MESSAGE_BASE_MAX = 9999,

        /// <summary>
        /// 心跳发送包
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"NET_HEART_BEAT", Value = 9003 )]
        NET_HEART_BEAT = 9003,

        /// <summary>
        /// 心跳反馈包
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"NET_HEART_BEAT_FEEDBACK", Value = 9004 )]
        NET_HEART_BEAT_FEEDBACK = 9004,

        /// <summary>
        /// 验证最后几次序号是否正确
        /// 和SYNC_LAST_SEND_SERIAL_NUMBER
        /// 共同使用
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"VALIDATE_LAST_SEND_SERIAL_NUMBER", Value = 9006 )]
        VALIDATE_LAST_SEND_SERIAL_NUMBER = 9006,

        /// <summary>
        /// 发送最后n次缓存的发送包
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"SYNC_LAST_SEND_SERIAL_NUMBER", Value = 9007 )]
        SYNC_LAST_SEND_SERIAL_NUMBER = 9007,

        /// <summary>
        /// 请求修复发送出去的包
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"REQUEST_REPAIR_SEND_MESSAGE", Value = 9008 )]
        REQUEST_REPAIR_SEND_MESSAGE = 9008,

        /// <summary>
        /// socket通道服务已经就绪
        /// </summary>
        [ProtoBuf.ProtoEnum( Name = @"SERVER_AUTH_COMPLETED", Value = 9009 )]
        SERVER_AUTH_COMPLETED = 9009,

        #endregion


    }

}

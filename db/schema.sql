-- torrelio: the tables, sequences and function that the library's own SQL names.

create table if not exists m_hanyo (
    mst_kbn    varchar(20)  not null,
    han_cd     varchar(100) not null,
    han_name   text,
    sort_key   varchar(20),
    koumoku1   text, koumoku2  text, koumoku3  text, koumoku4  text,
    koumoku5   text, koumoku6  text, koumoku7  text, koumoku8  text,
    koumoku9   text, koumoku10 text, koumoku11 text, koumoku12 text,
    del_flg    integer default 0,
    cre_id     varchar(20), cre_time timestamp,
    upd_id     varchar(20), upd_time timestamp,
    primary key (mst_kbn, han_cd)
);

create sequence if not exists seq_sys_log_seq;
create table if not exists t_syslog (
    log_seq    bigint primary key,
    log_kind   text,
    koumoku1   text, koumoku2 text, koumoku3 text, koumoku4 text, koumoku5 text,
    biko1      text,
    del_flg    integer default 0,
    cre_id     varchar(20), cre_time timestamp,
    upd_id     varchar(20), upd_time timestamp
);

create table if not exists t_local_storage (
    term_id    varchar(100) not null,
    store_key  varchar(200) not null,
    koumoku1   text, koumoku2 text, koumoku3 text, koumoku4 text,
    koumoku5   text, koumoku6 text, koumoku7 text, koumoku8 text,
    del_flg    integer default 0,
    cre_id     varchar(20), cre_time timestamp,
    upd_id     varchar(20), upd_time timestamp,
    primary key (term_id, store_key)
);

create sequence if not exists seq_ope_log_no;
create table if not exists t_ope_log (
    log_no     bigint primary key,
    log_kind   text,
    log_kind_d text,
    tan_cd     varchar(20),
    log_detail text,
    del_flg    integer default 0,
    cre_id     varchar(20), cre_time timestamp,
    upd_id     varchar(20), upd_time timestamp
);

create table if not exists t_send_log (
    send_no      bigint primary key,
    send_title   text,
    send_content text,
    file_name    text,
    file_image   bytea,
    email        text,
    eml_kind     varchar(20),
    email_cc     text,
    del_flg      integer default 0,
    cre_id       varchar(20), cre_time timestamp,
    upd_id       varchar(20), upd_time timestamp
);

-- 大文字・小文字と全角・半角を区別しない比較のための正規化
create or replace function fnc_translate_case(text) returns text as $$
    select lower(translate($1,
        'ＡＢＣＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳＴＵＶＷＸＹＺａｂｃｄｅｆｇｈｉｊｋｌｍｎｏｐｑｒｓｔｕｖｗｘｙｚ０１２３４５６７８９',
        'ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789'))
$$ language sql immutable;
